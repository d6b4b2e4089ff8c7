/*
 * Code-behind for a view holding two lists: listView shows ChoiceWarehouseProduct rows and
 * listView1 shows ChoiceSkuProduct rows. Each list is exposed through its own ItemsSource, typed
 * selection, selection flag, filter event and Refresh. Row hyperlinks open edit, bind-goods or
 * unbinding dialogs that are built with the ProductBLL dependency property. A true dialog result
 * re-runs ProductBLL.PageQuery for the affected scitem id, so ProductBLL has to be set before any
 * of those links is used.
 */
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Views;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// WarehouseProductList.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseProductList : UserControl
    {
        public WarehouseProductList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Registered without a change callback; BoundGoods_Click passes this collection on to its
        /// dialog.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
          DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(WarehouseProductList), new UIPropertyMetadata(null));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }
        public ChoiceWarehouseProduct[] SelectedItems
        {
            get
            {
                // Returns the selected rows of listView typed as ChoiceWarehouseProduct.
                return this.listView.GetSelectedItems<ChoiceWarehouseProduct>();
            }
            set
            {
                // The setter replaces the selection: it is cleared first and each given item is
                // then added, so a null value leaves nothing selected.
                this.listView.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        this.listView.SelectedItems.Add(item);
                    }
                }
            }
        }

        public bool IsSelected
        {
            get { return this.listView.SelectedItems.Count > 0; }
        }
        /// <summary>
        /// Exposes the inner warehouse ListView so callers can work with it directly.
        /// </summary>
        public System.Windows.Controls.ListView OwnerListView { get { return this.listView; } }


        /// <summary>
        /// Second source, for listView1 (the SKU list), also registered without a change callback.
        /// </summary>
        public static readonly DependencyProperty ItemsSource1Property =
        DependencyProperty.Register("ItemsSource1", typeof(IEnumerable), typeof(WarehouseProductList), new UIPropertyMetadata(null));
        public IEnumerable ItemsSource1
        {
            get { return (IEnumerable)GetValue(ItemsSource1Property); }
            set { this.SetValue(ItemsSource1Property, value); }
        }
        public ChoiceSkuProduct[] SelectedItems1
        {
            get
            {
                return this.listView1.GetSelectedItems<ChoiceSkuProduct>();
            }
            set
            {
                // Same clear-then-add rule as SelectedItems, applied to listView1.
                this.listView1.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        this.listView1.SelectedItems.Add(item);
                    }
                }
            }
        }

        public bool IsSelected1
        {
            get { return this.listView1.SelectedItems.Count > 0; }
        }
        public System.Windows.Controls.ListView OwnerListView1 { get { return this.listView1; } }


        public WarehouseProductBLL ProductBLL
        {
            get { return (WarehouseProductBLL)GetValue(ProductBLLProperty); }
            set { SetValue(ProductBLLProperty, value); }
        }
        public static readonly DependencyProperty ProductBLLProperty =
           DependencyProperty.Register("ProductBLL", typeof(WarehouseProductBLL), typeof(WarehouseProductList), new UIPropertyMetadata(null));
        public WarehouseProductCategoryInfo SelectedCategory
        {
            get { return (WarehouseProductCategoryInfo)GetValue(SelectedCategoryProperty); }
            set { SetValue(SelectedCategoryProperty, value); }
        }
        public static readonly DependencyProperty SelectedCategoryProperty =
            DependencyProperty.Register("SelectedCategory", typeof(WarehouseProductCategoryInfo), typeof(WarehouseProductList), new UIPropertyMetadata(null));

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // This checkbox drives listView1, the SKU list; an IsChecked of false or null
            // unselects every row.
            if (((CheckBox)sender).IsChecked == true)
            {
                this.listView1.SelectAll();
            }
            else
            {
                this.listView1.UnselectAll();
            }
        }
        private void SelectAll1_Click(object sender, RoutedEventArgs e)
        {
            // This checkbox drives listView, the warehouse product list, with the same checked or
            // unchecked rule.
            if (((CheckBox)sender).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }
        private void edit_Click(object sender, RoutedEventArgs e)
        {
            // The clicked link's DataContext is the warehouse product row, which is passed to the
            // editor together with ProductBLL.
            var warehouseProduct = (sender as Hyperlink).DataContext as ChoiceWarehouseProduct;
            var dlg = new EditWarehouseProduct(warehouseProduct, this.ProductBLL);
            if (dlg.ShowDialog() == true)
            {
                // After a confirmed edit, the list is re-queried by the edited product's ScitemId.
                this.ProductBLL.PageQuery(warehouseProduct.ScitemId);
            }
        }
        public event EventHandler<JSON.GTA.Controls.FilterEventArgs> Filter
        {
            // Subscriptions are forwarded to listView's own Filter event, so handlers attach to
            // and detach from that list directly; Refresh calls that list's Refresh.
            add { this.listView.Filter += value; }
            remove { this.listView.Filter -= value; }
        }
        public void Refresh()
        {
            this.listView.Refresh();
        }
        public event EventHandler<JSON.GTA.Controls.FilterEventArgs> Filter1
        {
            // Same forwarding as Filter, but to listView1, paired with Refresh1.
            add { this.listView1.Filter += value; }
            remove { this.listView1.Filter -= value; }
        }
        public void Refresh1()
        {
            this.listView1.Refresh();
        }

        private void BoundGoods_Click(object sender, RoutedEventArgs e)
        {
            var productInfo = (sender as Hyperlink).DataContext as ChoiceSkuProduct;
            // The dialog gets the SKU row, the warehouse product source and ProductBLL. After a
            // true result, the re-query uses the ScitemId the dialog reports, not one read from
            // the row.
            var dlg = new BoundGoods(productInfo, this.ItemsSource, ProductBLL);
            if (dlg.ShowDialog() == true)
            {
                this.ProductBLL.PageQuery(dlg.ScitemId);
            }
        }
        private void ApplyForUnbinding_Click(object sender, RoutedEventArgs e)
        {
            var productInfo = (sender as Hyperlink).DataContext as ChoiceSkuProduct;
            var dlg = new ApplyForUnbinding(productInfo, this.ProductBLL);
            if (dlg.ShowDialog() == true)
            {
                // The re-query uses the scitem id of the warehouse product that the SKU row refers
                // to.
                this.ProductBLL.PageQuery(productInfo.WarehouseProduct.ScitemId);
            }
        }



    }
}
