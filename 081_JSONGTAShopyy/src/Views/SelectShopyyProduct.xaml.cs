/*
 * Dialog for choosing one or more existing Shopyy products of a shop, listing only those that have
 * a ProductId. The nested view model loads that list once from the shop's ProductBLL and serves as
 * DataContext. The window's handlers drive listView's selection and copy fields of the selected
 * rows to the clipboard. The window closes with DialogResult true only when something is selected,
 * and callers read the choice through SelectedItems afterwards.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Shopyy.Views
{
    /// <summary>
    /// 选择Shopyy产品
    /// </summary>
    public partial class SelectShopyyProduct : BaseWindow
    {
        private readonly ViewModel _viewModels;
        public SelectShopyyProduct(OnlineShop currentShop)
        {
            InitializeComponent();
            this.DataContext = _viewModels = new ViewModel(currentShop);
        }

        /// <summary>
        /// A null IsChecked (the third state) is handled like unchecked and clears the selection.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            var ckb = sender as CheckBox;
            if (ckb.IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        /// <summary>
        /// Read by the copy handlers and Ok_Click, which do nothing or warn when it is false.
        /// </summary>
        public Boolean IsSelected { get { return listView.SelectedItems.Count > 0; } }

        public ShopyyProductSimply[] SelectedItems
        {
            get
            {
                return listView.GetSelectedItems<ShopyyProductSimply>();
            }
            // Replaces the whole selection rather than adding to it; null leaves it empty.
            set
            {
                listView.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (ShopyyProductSimply item in value)
                    {
                        listView.SelectedItems.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// 复制产品ProID
        /// </summary>
        private void CopyProductId_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var productIds = new List<long>();
                // Value is read without a check because the view model lists only products whose
                // ProductId has a value. Each ID goes on its own line.
                productIds.AddRange(SelectedItems.Select(p => p.ProductId.Value));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, productIds));
            }
        }
        /// <summary>
        /// 复制产品标题
        /// </summary>
        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var titles = new List<string>();
                titles.AddRange(SelectedItems.Select(p => p.Subject));
                ClipboardUtility.SetText(String.Join(Environment.NewLine, titles));
            }
        }
        /// <summary>
        /// 复制货号
        /// </summary>
        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var skuCodes = new List<string>();
                skuCodes.AddRange(SelectedItems.Select(p => p.StoreCode));
                ClipboardUtility.SetText(String.Join(Environment.NewLine, skuCodes));
            }
        }

        /// <summary>
        /// 选择反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            // Walks Items, not SelectedItems, so the collection being changed is not the one being
            // enumerated. Each row's state flips: with A and B selected out of A, B and C, only C
            // stays selected.
            foreach (var item in listView.Items)
            {
                if (listView.SelectedItems.Contains(item))
                {
                    listView.SelectedItems.Remove(item);
                }
                else
                {
                    listView.SelectedItems.Add(item);
                }
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                this.DialogResult = true;
            }
            else
            {
                // Without a selection the window stays open after the prompt.
                MessageBoxHelper.ShowMessage("请选择一个或多个产品进行关联！");
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private class ViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Explicit event accessors let the backing delegate field carry NonSerialized, which
            /// keeps subscribers out of binary serialization.
            /// </summary>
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

            private ShopyyProductSimply[] _products;
            public ShopyyProductSimply[] Products
            {
                get { return _products; }
                set
                {
                    // Compares references, so assigning a new array with equal contents still
                    // raises the notification.
                    if (_products != value)
                    {
                        _products = value;
                        this.OnPropertyChanged("Products");
                    }
                }
            }

            public ViewModel(OnlineShop currentShop)
            {
                var productBLL = ProductBLL.CreateInstance(currentShop);
                var products = new List<ShopyyProductSimply>();
                // Rows in Datas without a ProductId are skipped; the list is built once here and
                // never reloaded while the window is open.
                foreach (var item in productBLL.Datas)
                {
                    if (item.ProductId.HasValue)
                    {
                        products.Add(item);
                    }
                }
                Products = products.ToArray();
            }
        }
    }
}
