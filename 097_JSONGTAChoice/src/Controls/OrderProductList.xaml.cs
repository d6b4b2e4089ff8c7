/*
 * Code-behind for a list of a ChoiceOrder's products. The Order dependency property holds the
 * order, and handlers read the selected or clicked ChoiceOrderProduct rows to copy fields to the
 * clipboard, open a product page or close hover popups. The multi-row copy handlers join one field
 * per selected row with newlines. The single-value copy handlers take their text from the clicked
 * element's Tag and confirm with a message. Double-clicking a row opens an image-selection dialog
 * and, if it returns true, saves the whole Order through OrderBLL.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Views;
using System.Linq;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// OrderProductList.xaml 的交互逻辑
    /// </summary>
    public partial class OrderProductList
    {
        public OrderProductList()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Registered with a null default, so Order is null until it is set or bound;
        /// Item_MouseDoubleClick passes it to OrderBLL as it is.
        /// </summary>
        public static readonly DependencyProperty OrderProperty =
           DependencyProperty.Register("Order", typeof(ChoiceOrder), typeof(OrderProductList), new PropertyMetadata(null));
        public ChoiceOrder Order
        {
            get { return (ChoiceOrder)GetValue(OrderProperty); }
            set { SetValue(OrderProperty, value); }
        }

        /// <summary>
        /// True when at least one row of orderProductList is selected; the multi-row copy handlers
        /// return without touching the clipboard when it is false.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return orderProductList.SelectedItems.Count > 0;
            }
        }

        private void Copy_ProductID(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                var productIds = new List<long>();
                foreach (var item in this.orderProductList.GetSelectedItems<ChoiceOrderProduct>())
                {
                    productIds.Add(item.ProductId);
                }
                // Example: selected rows with ids 101 and 202 put 101 and 202 on two separate
                // lines, in the order GetSelectedItems returns them.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, productIds));
            }
        }

        private void Copy_Title(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                var titles = new List<string>();
                foreach (var item in this.orderProductList.GetSelectedItems<ChoiceOrderProduct>())
                {
                    titles.Add(item.ProductName);
                }
                ClipboardUtility.SetText(string.Join(Environment.NewLine, titles));
            }
        }

        private void Copy_SKU(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                var skus = new List<string>();
                foreach (var item in this.orderProductList.GetSelectedItems<ChoiceOrderProduct>())
                {
                    // StoreCode is the field this handler copies as the SKU.
                    skus.Add(item.StoreCode);
                }
                ClipboardUtility.SetText(string.Join(Environment.NewLine, skus));
            }
        }

        /// <summary>
        /// Rebuilds the event as a left-button MouseButtonEventArgs with the same mouse device,
        /// timestamp and stylus device so it can be handed to SelectPreviewMouseDown; the sender
        /// must be a PopupContentControl.
        /// </summary>
        private void ProductItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            (sender as PopupContentControl).SelectPreviewMouseDown(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left, e.StylusDevice));
        }
        //递归遍历内嵌控件
        public List<T> GetChildObjects<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            // Depth-first walk of the visual tree: each child of type T is kept when its Name
            // equals name or name is empty, and then that child's own subtree is searched.
            // Recursive calls pass an empty name, so the name filter applies only to the direct
            // children of obj, and every T deeper down is returned.
            DependencyObject child = null;
            List<T> childList = new List<T>();
            // Index runs from 0 to count minus one; an element with no visual children yields an
            // empty list.
            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    if (((T)child).Name == name || string.IsNullOrEmpty(name))
                    {
                        childList.Add((T)(child));
                    }
                }
                childList.AddRange(GetChildObjects<T>(child, ""));
            }
            return childList;
        }

        private void PopupContentControl_MouseLeave(object sender, MouseEventArgs e)
        {
            var popupContent = sender as PopupContentControl;
            // Collects every Popup anywhere under the control the mouse has left.
            var popups= this.GetChildObjects<Popup>(popupContent, "");
            // Only the first Popup found in tree order is closed, and only when
            // IsEmptyAndGreaterThanZero returns true.
            if(popups.IsEmptyAndGreaterThanZero())
            {
                popups.FirstOrDefault().IsOpen = false;
            }
        }

        private void Copy__ProductID(object sender, RoutedEventArgs e)
        {
            // The ImageButton's Tag carries the value to copy, and a message confirms the copy
            // afterwards.
            ClipboardUtility.SetText(((ImageButton)sender).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void Copy_Clicknew(object sender, MouseButtonEventArgs e)
        {
            // Same as the ImageButton handler, but the value comes from the Tag of a TextBlock
            // clicked with a mouse button.
            ClipboardUtility.SetText(((TextBlock)sender).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void OpenUri_Click(object sender, RoutedEventArgs e)
        {
            // The Hyperlink's Tag is the product id, which is placed into a fixed item-page
            // address template that WebUtility opens.
            string productId = ((Hyperlink)sender).Tag.ToString();
            WebUtility.OpenUrl(string.Format("http://www.aliexpress.com/item/aa/{0}.html", productId));
        }
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            // The row's DataContext is the ChoiceOrderProduct handed to the dialog.
            var product = (sender as ListViewItem).DataContext as ChoiceOrderProduct;
            var dlg = new SelectWarehouseProductImage(product);

            if (dlg.ShowDialog() == true)
            {
                // Saving happens only on a true dialog result, and the whole Order is written, not
                // just the edited product.
                OrderBLL.CreateInstance().UpdateOrderProduct(this.Order);
            }
        }
    }
}
