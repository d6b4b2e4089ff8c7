using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Base of the program's windows: shows <see cref="TitleHeader"/> above the content, takes the
    /// active window as its owner (the windows open with CenterOwner) and closes on Esc.
    /// </summary>
    public class BaseWindow : Window
    {
        public static readonly DependencyProperty TitleHeaderProperty =
            DependencyProperty.Register("TitleHeader", typeof(string), typeof(BaseWindow));

        static BaseWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseWindow), new FrameworkPropertyMetadata(typeof(BaseWindow)));
        }

        public BaseWindow()
        {
            var owner = ActiveWindow();
            if (owner != null && owner != this && owner.IsLoaded)
                Owner = owner;
        }

        public static readonly DependencyProperty IsShowProgressBarProperty =
            DependencyProperty.Register("IsShowProgressBar", typeof(bool), typeof(BaseWindow));

        public static readonly DependencyProperty ProgressMessageProperty =
            DependencyProperty.Register("ProgressMessage", typeof(string), typeof(BaseWindow));

        /// <summary>Shows the busy indicator with <see cref="ProgressMessage"/> while a job runs.</summary>
        public bool IsShowProgressBar
        {
            get { return (bool)GetValue(IsShowProgressBarProperty); }
            set { SetValue(IsShowProgressBarProperty, value); }
        }

        public string ProgressMessage
        {
            get { return (string)GetValue(ProgressMessageProperty); }
            set { SetValue(ProgressMessageProperty, value); }
        }

        public string TitleHeader
        {
            get { return (string)GetValue(TitleHeaderProperty); }
            set { SetValue(TitleHeaderProperty, value); }
        }

        /// <summary>True while the window is shown and not yet closed.</summary>
        public bool IsOpen()
        {
            return PresentationSource.FromVisual(this) != null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>The window the user works in, or null when the program has none.</summary>
        internal static Window ActiveWindow()
        {
            var app = Application.Current;
            if (app == null || !app.Dispatcher.CheckAccess())
                return null;
            var windows = app.Windows.OfType<Window>();
            return windows.FirstOrDefault(w => w.IsActive) ?? windows.LastOrDefault(w => w.IsVisible);
        }
    }
}
