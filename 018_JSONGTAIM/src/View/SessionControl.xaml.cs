/*
 * Displays a session item and replaces any image that fails to load with the Images_Other_touxiang
 * application resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// SessionControl.xaml 的交互逻辑
    /// </summary>
    public partial class SessionControl : UserControl
    {
        public SessionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses the sender, so the fallback applies to whichever Image raised the failure.
        /// </summary>
        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            (sender as Image).Source = Application.Current.Resources["Images_Other_touxiang"] as ImageSource;
        }
    }
}
