using JSON.GTA.Entity;

namespace JSON.GTA.Ali.ViewModels
{
    /// <summary>
    /// A progress text a product editor part shows its page.
    /// </summary>
    public class ProgressMessageEventArgs : ProgressMessageEventArgsBase
    {
        public ProgressMessageEventArgs(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Tells the page to show or hide its progress bar.
    /// </summary>
    public class IsShowProgressBarEventArgs : IsShowProgressBarEventArgsBase
    {
        public IsShowProgressBarEventArgs(bool isShow) : base(isShow)
        {
        }
    }
}
