using System;

namespace JSON.GTA.Ali.ViewModels
{
    /// <summary>
    /// A progress text a product editor part shows its page.
    /// </summary>
    public class ProgressMessageEventArgs : EventArgs
    {
        public ProgressMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Tells the page to show or hide its progress bar.
    /// </summary>
    public class IsShowProgressBarEventArgs : EventArgs
    {
        public IsShowProgressBarEventArgs(bool isShow)
        {
            IsShow = isShow;
        }

        public bool IsShow { get; private set; }
    }
}
