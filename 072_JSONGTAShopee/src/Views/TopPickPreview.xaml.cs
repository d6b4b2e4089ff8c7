/*
 * Shows a preview window bound to a TopPicksInfo. While the mouse moves over the scroll viewer,
 * the window slowly scrolls the items sideways, and it snaps back to the start when the mouse
 * leaves.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using JSON.GTA.Shopee.Entity.Marketing;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// TopPickPreview.xaml 的交互逻辑
    /// </summary>
    public partial class TopPickPreview : JSON.GTA.ControlLibrary.BaseWindow
    {
        public TopPickPreview(TopPicksInfo info)
        {
            InitializeComponent();
            this.DataContext = info;
        }

        bool isOffset = true;
        /// <summary>
        /// Guards Set so that repeated MouseMove events start only one scroll loop at a time.
        /// </summary>
        bool isRunning = false;
        private void ScrollViewer_MouseMove(object sender, MouseEventArgs e)
        {
            isOffset = true;
            Set();
        }

        async void Set()
        {
            if (isRunning)
                return;
            isRunning = true;
            double i = 0;
            while (true)
            {
                // Each pass waits 500 ms and then moves one unit, so scrolling 100 units takes
                // about 50 seconds. The loop stops once the mouse has left or the offset reaches
                // the items' width.
                await Task.Delay(500);
                if (!isOffset)
                    break;
                i++;
                if (i >= itemsControl.ActualWidth)
                    break;
                scroll.ScrollToHorizontalOffset(i);
            }
            isRunning = false;
        }

        private void ScrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            isOffset = false;
            scroll.ScrollToHorizontalOffset(0);
        }
    }
}
