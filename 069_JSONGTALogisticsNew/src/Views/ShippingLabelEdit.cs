/*
 * Edits a shipping label template through ShippingLabelsViewModel. The user drags a thumb inside a
 * border to place it and chooses which print fields appear. The thumb's position and the view
 * model's LeftMargin and TopMargin are kept in step as percentages of the border's inner size.
 * Dragging writes the percentages, while margin changes reported through SiteChangedHandler are
 * clamped to 0–100 and applied back to the thumb. Saving checks Error first and closes with
 * DialogResult true only after a save that returns true.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace JSON.GTA.LogisticsNew.Views
{
    public partial class ShippingLabelEdit : BaseWindow
    {
        /// <summary>
        /// False only while DragDelta writes the margins. If those setters raise
        /// SiteChangedHandler, the handler then does not move a thumb the drag has already placed
        /// at an exact pixel.
        /// </summary>
        bool IsChange = true;
        ShippingLabelsViewModel viewModel;
        public ShippingLabelEdit(PrintStamp template = null)
        {
            this.InitializeComponent();
            this.DataContext = viewModel = new ShippingLabelsViewModel(template);
            viewModel.SiteChangedHandler += viewModel_SiteChangedHandler; ;
        }

        /// <summary>
        /// Clamps both margins to 0–100 before repositioning; for example, LeftMargin 130 becomes
        /// 100.
        /// </summary>
        void viewModel_SiteChangedHandler(object sender, System.EventArgs e)
        {
            if (viewModel.LeftMargin > 100)
            {
                viewModel.LeftMargin = 100;
            }
            if (viewModel.LeftMargin < 0)
            {
                viewModel.LeftMargin = 0;
            }
            if (viewModel.TopMargin > 100)
            {
                viewModel.TopMargin = 100;
            }
            if (viewModel.TopMargin < 0)
            {
                viewModel.TopMargin = 0;
            }
            if (IsChange)
            {
                setPoint();
            }
        }

        /// <summary>
        /// Runs viewModel.Save through ThreadProxy.Execute while a wait message is shown. An error
        /// is displayed, a false result leaves the window open without a message, and a true result
        /// shows success and closes the window.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(viewModel.Error))
            {
                viewModel.IsWaiting = true;
                viewModel.WaitMessage = "正在保存数据,请稍后...";
                ThreadProxy.Execute<bool>(() =>
                {
                    return viewModel.Save();
                }, (result) =>
                {
                    viewModel.IsWaiting = false;
                    viewModel.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }
                    if ((bool)result.Result)
                    {
                        MessageBoxHelper.ShowMessage("保存成功！");
                        this.DialogResult = true;
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage(viewModel.Error);
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Inner width: ActualWidth minus one unit on each side. It is the largest Canvas.Left the
        /// thumb may take.
        /// </summary>
        double BorderWidth
        {
            get
            {
                return border.ActualWidth - (2 * 1);
            }
        }
        double BorderHeight
        {
            get
            {
                return border.ActualHeight - (2 * 1);
            }
        }

        /// <summary>
        /// Moves the thumb by the drag delta, clamps it inside the border, resizes it, and stores
        /// its position as whole percentages.
        /// </summary>
        private void DragDelta(object sender, DragDeltaEventArgs e)
        {
            System.Windows.Point p = new System.Windows.Point(e.HorizontalChange, e.VerticalChange);

            //如果元素做过旋转变换，则需要对 X和Y 进行角度转换。(逆时针)
            RotateTransform rt = thumb1.RenderTransform as RotateTransform;
            if (rt != null)
            {
                p = rt.Transform(p);
            }

            //因为容器任何情况下都不能超出范围，所以需要计算
            double left = Canvas.GetLeft(thumb1) + p.X;
            double top = Canvas.GetTop(thumb1) + p.Y;

            //不要超出上边界和左边界
            if (left < 0)
            {
                left = 0;
            }
            if (top < 0)
            {
                top = 0;
            }
            //不要超出下边界和右边界
            if (left > BorderWidth)
            {
                left = BorderWidth;
            }
            if (top > BorderHeight)
            {
                top = BorderHeight;
            }
            setPoint(left, top);

            // The percentage is truncated: with BorderWidth 400 and left 150, 37.5 becomes 37.
            int leftMargin = (int)(left / BorderWidth * 100);
            int topMargin = (int)(top / BorderHeight * 100);
            setPointConverter(left, top, ref leftMargin, ref topMargin);

            // Restored right after, so margin changes from other sources move the thumb again.
            IsChange = false;
            viewModel.LeftMargin = leftMargin;
            viewModel.TopMargin = topMargin;
            IsChange = true;
        }
        private void setPoint(double left, double top)
        {
            Canvas.SetLeft(thumb1, left);
            Canvas.SetTop(thumb1, top);
        }
        /// <summary>
        /// Only resizes the thumb; leftMargin and topMargin are returned as they were passed.
        /// </summary>
        private void setPointConverter(double left, double top, ref int leftMargin, ref int topMargin)
        {
            setThumbWidthAndTop(left, top);
        }
        /// <summary>
        /// Sizes the thumb so it reaches from its position to the border edges that match the
        /// rotation, with width and height swapped at 90 and 270; other angles leave the size
        /// unchanged. With a 400×300 border and the thumb at (100,60), rotation 0 gives 300×240,
        /// 180 gives 100×60, 90 gives 240×100 and 270 gives 60×300.
        /// </summary>
        private void setThumbWidthAndTop(double left, double top)
        {
            if (viewModel.SelectedRotate == 0)
            {
                thumb1.Width = BorderWidth - left;
                thumb1.Height = BorderHeight - top;
            }
            if (viewModel.SelectedRotate == 180)
            {
                thumb1.Width = left;
                thumb1.Height = top;
            }
            if (viewModel.SelectedRotate == 90)
            {
                thumb1.Width = BorderHeight - top;
                thumb1.Height = left;
            }
            if (viewModel.SelectedRotate == 270)
            {
                thumb1.Width = top;
                thumb1.Height = BorderWidth - left;
            }
        }

        private void AddOrRemoveFilter_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = (System.Windows.Controls.CheckBox)sender;
            var filterItem = (FieldItem)checkBox.Tag;
            bool? isChecked = checkBox.IsChecked;
            if (isChecked == true)//添加
            {
                viewModel.SelectPrintFields.Add(filterItem.Field);
            }
            else
            {
                viewModel.SelectPrintFields.Remove(filterItem.Field);
            }
            viewModel.SetLabel();
        }

        /// <summary>
        /// Runs on Loaded because ActualWidth and ActualHeight are zero before layout, which would
        /// put the thumb at 0,0.
        /// </summary>
        private void border_Loaded(object sender, RoutedEventArgs e)
        {
            setPoint();
        }
        /// <summary>
        /// Converts the stored percentages to pixels, then places and sizes the thumb; for example,
        /// 25% of a 400-wide border is 100.
        /// </summary>
        private void setPoint()
        {
            int leftMargin = viewModel.LeftMargin;
            int topMargin = viewModel.TopMargin;
            double left = leftMargin * BorderWidth / 100;
            double top = topMargin * BorderHeight / 100;
            setPoint(left, top);
            setThumbWidthAndTop(left, top);
        }
    }
}
