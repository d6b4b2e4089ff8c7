using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Controls
{
    /// <summary>A busy overlay: while <see cref="IsShow"/> it covers its area with <see cref="Message"/>
    /// and, with <see cref="IsShowProgress"/>, a running bar.</summary>
    public class ProgressBar : Control
    {
        /// <summary>
        /// Each IsShow change overwrites Visibility, so a Visibility set elsewhere lasts only until
        /// the next change.
        /// </summary>
        public static readonly DependencyProperty IsShowProperty =
            DependencyProperty.Register("IsShow", typeof(bool), typeof(ProgressBar),
                new PropertyMetadata(false, (d, e) => ((ProgressBar)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(ProgressBar));
        public static readonly DependencyProperty IsShowProgressProperty =
            DependencyProperty.Register("IsShowProgress", typeof(bool), typeof(ProgressBar), new PropertyMetadata(true));

        static ProgressBar()
        {
            // Takes its template from the default style keyed by ProgressBar.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressBar), new FrameworkPropertyMetadata(typeof(ProgressBar)));
        }

        public ProgressBar()
        {
            // Starts collapsed to match IsShow's false default; the change callback never runs for
            // a default value, so without this the overlay would show until IsShow first changes.
            Visibility = Visibility.Collapsed;
        }

        public bool IsShow
        {
            get { return (bool)GetValue(IsShowProperty); }
            set { SetValue(IsShowProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public bool IsShowProgress
        {
            get { return (bool)GetValue(IsShowProgressProperty); }
            set { SetValue(IsShowProgressProperty, value); }
        }
    }
}
