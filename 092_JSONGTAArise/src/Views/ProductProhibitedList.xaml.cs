/*
 * Shows a list of products handed in by the caller and lets the user either go back or skip
 * onward, and the choice is reported through the dialog result. The window builds a private view
 * model from the product array and binds to it. Each row's hyperlink opens the product editor for
 * that product as a modal dialog. Back gives false and Skip gives true to the ShowDialog caller.
 */
namespace JSON.GTA.Arise.Views
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.Arise.BLL;
    using JSON.GTA.Arise.Entity;
    using JSON.GTA.Arise.Properties;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Controls;
    using JSON.GTA.Entity;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// ProductProhibitedList.xaml 的交互逻辑
    /// </summary>
    public partial class ProductProhibitedList : BaseWindow
    {
        ViewModel _viewModel;
        OnlineShop _shop;

        /// <summary>
        /// The params array lets callers pass any number of products, including none, which yields
        /// an empty list.
        /// </summary>
        public ProductProhibitedList(OnlineShop shop, params AriseProduct[] aliProducts)
        {
            InitializeComponent();
            this._shop = shop;
            this.DataContext = this._viewModel = new ViewModel(aliProducts);
        }

        private class ViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            [field: NonSerialized()]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }

                remove
                {
                    _propertyChanged -= value;
                }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// 构造函数
            /// </summary>
            public ViewModel(AriseProduct[] aliProducts)
            {
                // Copies the array into a new list, so later changes to the caller's array do not
                // show in the window.
                this.Products = new List<AriseProduct>(aliProducts);
            }

            private List<AriseProduct> _products;

            public List<AriseProduct> Products
            {
                get
                {
                    return _products;
                }
                set
                {
                    // Only a different list instance raises the change notification; adding or
                    // removing items in the same list does not refresh bindings.
                    if (!object.ReferenceEquals(_products, value))
                    {
                        _products = value;
                        this.OnPropertyChanged("Products");
                    }
                }
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Relies on the hyperlink's Tag carrying the row's AriseProduct; any other Tag value
            // is dropped by the null check below.
            var product = (sender as System.Windows.Documents.Hyperlink).Tag as AriseProduct;
            if (product != null)
            {
                // Blocks until the editor closes, and the product is looked up there by its local
                // id rather than passed as an object.
                new EditProduct(false, product.ProLocalId).ShowDialog();
            }
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and returns false to the ShowDialog
            // caller.
            this.DialogResult = false;
        }

        private void Skip_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

    }
}
