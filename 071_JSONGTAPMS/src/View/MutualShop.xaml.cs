/*
 * Window whose content is a MutualViewModel built from a shop and an import delegate; typing in
 * the shop combo box picks the first associated shop whose nickname matches, and a collection view
 * filter hides shops that are not displayed.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.PMS.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.PMS.View
{
    /// <summary>
    /// MutualShop.xaml 的交互逻辑
    /// </summary>
     partial class MutualShop : BaseWindow
    {
        /// <summary>
        /// Created in the constructor; the key handler writes its SelectShop.
        /// </summary>
        public MutualViewModel _viewModel;

        public MutualShop(OnlineShop shop, PMSDelegate.ImportProduct importDelegate)
        {
            InitializeComponent();

            // The window's Content is replaced by the view model object, so the content built by
            // InitializeComponent is swapped out.
            this.Content = _viewModel = new ViewModel.MutualViewModel(shop, importDelegate);
        }
        private void cmbShops_KeyUp(object sender, KeyEventArgs e)
        {
            var cmbTB = sender as ComboBox;
            // Candidates are associated shops whose ShopType is Shopee or later in enum order,
            // plus AliExpress and Ebay_Mall; IsDisplay is not checked here.
            var main = from t in AppContext.AssociatedShops where t.ShopType >= ShopType.Shopee || t.ShopType == ShopType.AliExpress || t.ShopType == ShopType.Ebay_Mall select t;
            if (!string.IsNullOrWhiteSpace(cmbTB.Text))
            {
                var shops = new List<OnlineShop>();
                foreach (var item in main)
                {
                    // The text is split on spaces and hyphens, and each part is matched
                    // case-insensitively; a shop matching two parts is added twice.
                    foreach (var search in cmbTB.Text.Split(new char[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (item.Nickname.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            shops.Add(item);
                        }
                    }
                }
                if (shops != null && shops.Count() > 0)
                {
                    // The first match, in AssociatedShops order, becomes the selection; with no
                    // match the selection is left unchanged.
                    _viewModel.SelectShop = shops.FirstOrDefault();
                }
            }
        }
        private void ShopsCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var shop = e.Item as OnlineShop;
            // Items that are not shops are rejected, as are shops without IsDisplay.
            e.Accepted = shop != null && shop.IsDisplay;
        }
    }
}
