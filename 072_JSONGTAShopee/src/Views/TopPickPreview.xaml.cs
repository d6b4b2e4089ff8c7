using System.Threading;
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
        private void ScrollViewer_MouseMove(object sender, MouseEventArgs e)
        {
            isOffset = true;
            Set();
        }

        void Set()
        {
            double i = 0;
            while (true)
            {
                if (!isOffset)
                    break;
                i++;
                // The offset advances one unit per pass until it reaches the items' width. For
                // example, a width of 300 needs 300 passes.
                if (i >= itemsControl.ActualWidth)
                    break;
                // There is a 500 ms pause between steps.
                Thread.Sleep(500);
                scroll.ScrollToHorizontalOffset(i);
            }
        }

        private void ScrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            isOffset = false;
            // Leaving the viewer clears the flag and snaps the view back to the start.
            scroll.ScrollToHorizontalOffset(0);
        }
    }
}
