using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.Controls;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.CustomControls
{
    /// <summary>
    /// The products page's list: the shop's local products, filtered by the page, one selected product's local id handed on.
    /// </summary>
    public partial class ProductList : UserControl
    {
        public static readonly DependencyProperty ProductsProperty = DependencyProperty.Register("Products",
            typeof(IEnumerable<ShopifyProductSimply>), typeof(ProductList), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedLocalIdProperty = DependencyProperty.Register("SelectedLocalId",
            typeof(int), typeof(ProductList), new UIPropertyMetadata(0, OnSelectedLocalIdChanged));

        public ProductList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are attached straight to the inner list view, so a handler is detached only by
        /// passing the same delegate that was added.
        /// </summary>
        public event EventHandler<FilterEventArgs> Filter
        {
            add { this.listView.Filter += value; }
            remove { this.listView.Filter -= value; }
        }

        public event EventHandler SelectedLocalIdChanged;

        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;

        public IEnumerable<ShopifyProductSimply> Products
        {
            get { return (IEnumerable<ShopifyProductSimply>)GetValue(ProductsProperty); }
            set { SetValue(ProductsProperty, value); }
        }

        public MultiFonctionListView OwnerListView => this.listView;

        public int SelectedLocalId
        {
            get { return (int)GetValue(SelectedLocalIdProperty); }
            private set { SetValue(SelectedLocalIdProperty, value); }
        }

        public void Refresh()
        {
            this.listView.Refresh();
        }

        /// <summary>
        /// A dependency property calls this only when the value really changes, so picking the same
        /// product again raises no SelectedLocalIdChanged.
        /// </summary>
        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var list = (ProductList)d;
            list.SelectedLocalIdChanged?.Invoke(list, EventArgs.Empty);
        }

        /// <summary>
        /// Exactly one product gives its LocalId and several give -1. An empty selection keeps the
        /// last id.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.listView.SelectedItems.Count == 1 && this.listView.SelectedItem is ShopifyProductSimply product)
            {
                this.SelectedLocalId = product.LocalId;
            }
            else if (this.listView.SelectedItems.Count > 1)
            {
                this.SelectedLocalId = -1;
            }
        }

        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a left double-click is passed on. The sender stays the clicked item, not this
            // control.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.ItemDoubleClick?.Invoke(sender, e);
            }
        }
    }
}
