/*
 * Shows a dialog listing the products handed to the constructor, copied into a view model list
 * that the page binds to. A hyperlink in the list opens the product editor for the product in its
 * tag. Back closes the dialog with a false result and Skip closes it with a true result, so the
 * caller can branch on the outcome of ShowDialog.
 */
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// 提交违禁品信息列表页面
    /// </summary>
    public partial class ProductProhibitedList : BaseWindow
    {
        ViewModel _viewModel;
        private readonly OnlineShop _shop;
        public ProductProhibitedList(OnlineShop shop, params ChoiceProductInfo[] aliProducts)
        {
            InitializeComponent();
            _shop = shop;
            // The view model becomes the DataContext, so the page's bindings read its Products
            // list.
            DataContext = _viewModel = new ViewModel(aliProducts);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Nothing opens unless the hyperlink's tag is an AliProduct; with any other tag the
            // cast yields null and the click is ignored.
            var product = (sender as Hyperlink).Tag as AliProduct;
            if (product != null)
            {
                // The editor opens modally, so this list waits until it is closed.
                new EditProduct(false, product.ID).ShowDialog();
            }
        }

        #region ViewModel
        /// <summary>
        /// It wraps the products in a list and raises change notification only when the list
        /// instance itself is replaced.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public ViewModel(ChoiceProductInfo[] aliProducts)
            {
                // The array is copied into a new list. Calling the window with no products gives
                // an empty list, but an explicit null array throws here.
                Products = new List<ChoiceProductInfo>(aliProducts);
            }

            List<ChoiceProductInfo> _products;
            public List<ChoiceProductInfo> Products
            {
                get { return _products; }
                set
                {
                    if (_products != value)
                    {
                        _products = value;
                        OnPropertyChanged("Products");
                    }
                }
            }
        }
        #endregion

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog, and the caller sees
            // false.
            DialogResult = false;
        }

        private void Skip_Click(object sender, RoutedEventArgs e)
        {
            // The caller sees true for Skip, telling it apart from Back.
            DialogResult = true;
        }
    }
}
