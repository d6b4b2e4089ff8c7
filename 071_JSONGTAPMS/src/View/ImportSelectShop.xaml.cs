/*
 * Dialog where the user picks target shops for an import. The constructor gathers the displayed
 * associated shops on eight supported platforms, other than the current shop, and offers their
 * distinct platforms sorted by ShopInfo.ShopSorting. It preselects the first platform; with none,
 * it shows a message and closes with false. Changing the platform, the search text or the site
 * reruns Search, which filters shops and lets setShops decide whether the site picker and the
 * edit-import button appear. Ticked shops collect in SelectShops, which is cleared on a platform
 * change; both start buttons close with true only when it is non-empty.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.PMS.View
{
    /// <summary>
    /// ImportSelectShop.xaml 的交互逻辑
    /// </summary>
     partial class ImportSelectShop : BaseWindow
    {
        /// <summary>
        /// The shop being imported from; it is left out of every list, and its type and site decide
        /// whether btnEditImport shows.
        /// </summary>
        private OnlineShop _currentShop;
        /// <summary>
        /// One entry per distinct platform; each item's IsSelect flag marks the current SelectType.
        /// </summary>
        public List<ShopInfo> ShopTypes { get; private set; } = new List<ShopInfo>();

        /// <summary>
        /// Filled and emptied by the shop check boxes, and cleared whenever the platform changes,
        /// so it holds shops of one platform only.
        /// </summary>
        public List<OnlineShop> SelectShops { get; private set; } = new List<OnlineShop>();
        /// <summary>
        /// Site filter for site-based platforms; it starts as None and is reset to None whenever a
        /// platform without sites is shown.
        /// </summary>
        private ShopSite SelectSite { get; set; } = ShopSite.None;
        public ImportSelectShop(JSON.GTA.Entity.OnlineShop currentShop)
        {
            InitializeComponent();
            _currentShop = currentShop;
            // Only displayed shops on the eight listed platforms can be targets, and the current
            // shop is excluded by ShopId.
            var shops = AppContext.AssociatedShops.Where(s => s.IsDisplay &&
             s.ShopId != _currentShop.ShopId && (s.ShopType == ShopType.AliExpress || s.ShopType == ShopType.Shopee
            || s.ShopType == ShopType.Lazada || s.ShopType == ShopType.Jumia || s.ShopType == ShopType.Shopify || s.ShopType == ShopType.Shopyy || s.ShopType == ShopType.Arise || s.ShopType == ShopType.Choice));
            if (shops != null && shops.Any())
            {
                var types = from s in shops select s.ShopType;
                foreach (var type in types.Distinct())
                {
                    // Id is the value of the ShopSorting member with the same name as the
                    // platform, e.g. ShopType.Lazada maps to ShopSorting.Lazada; Enum.Parse throws
                    // if that name is missing.
                    this.ShopTypes.Add(new ShopInfo() { ShopType = type, Id = (int)Enum.Parse(typeof(ShopInfo.ShopSorting), type.ToString()) });
                }
                // This builds a new sorted list, so ItemsSource must be bound after this line to
                // show the sorted order.
                this.ShopTypes = ShopTypes.OrderBy(o => o.Id).ToList();
                shopItemsControl.ItemsSource = this.ShopTypes;
                // The list has at least one item here because shops.Any() was true.
                ShopType shopType = this.ShopTypes.FirstOrDefault().ShopType;
                // SelectType must be set before Search, which filters on it.
                this.SelectType = shopType;
                this.Search();
            }
            else
            {
                MessageBoxHelper.ShowMessage("没有可以导入的店铺！");
                // Setting DialogResult inside the constructor, before the window is shown, throws
                // in WPF, so the result is set once the window has loaded.
                this.Loaded += (s, e) => this.DialogResult = false;
            }
        }


        /// <summary>
        ///     选中的店铺类型
        /// </summary>
        private ShopType SelectType { get; set; }
        /// <summary>
        /// The clicked image's Tag holds its ShopInfo. Switching to another platform empties
        /// SelectShops so platforms never mix; the IsSelect flags and the shop list are then
        /// refreshed.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var shopResource = (ShopInfo)((Image)sender).Tag;
            if (shopResource.ShopType != this.SelectType)
            {
                SelectShops.Clear();
            }
            this.SelectType = shopResource.ShopType;
            foreach (var item in this.ShopTypes)
            {
                if (item.ShopType == this.SelectType)
                {
                    item.IsSelect = true;
                    continue;
                }

                item.IsSelect = false;
            }

            this.Search();
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Search();
        }

        public void Search()
        {
            // An empty or whitespace search lists every shop of the platform; otherwise nicknames
            // must contain the text.
            string search = this.txtSearceShop.Text;
            IEnumerable<OnlineShop> shops;
            if (!string.IsNullOrWhiteSpace(search))
            {
                shops = from s in AppContext.AssociatedShops
                        where s.IsDisplay && s.ShopType == this.SelectType && s.ShopId != _currentShop.ShopId && s.Nickname.Contains(search)
                        select s;
                this.setShops(shops);
            }
            else
            {
                shops = from s in AppContext.AssociatedShops
                        where s.IsDisplay && s.ShopType == this.SelectType && s.ShopId != _currentShop.ShopId
                       select s;
                this.setShops(shops);
            }
        }
        /// <summary>
        ///     设置显示数据
        /// </summary>
        /// <param name="shops"></param>
        private void setShops(IEnumerable<OnlineShop> shops)
        {
            // Lazada, Shopee and Jumia shops also carry a site, so for these platforms the site
            // picker is shown and the list narrows to one site.
            if (this.SelectType == ShopType.Lazada || this.SelectType == ShopType.Shopee || this.SelectType == ShopType.Jumia)
            {
                // The edit-import button hides only when both the platform and the site equal the
                // current shop's; e.g. Shopee site X into Shopee site X hides it.
                if (this.SelectType == _currentShop.ShopType && this.SelectSite == _currentShop.ShopSite)
                {
                    btnEditImport.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnEditImport.Visibility = Visibility.Visible;
                }
                cmbSite.Visibility = Visibility.Visible;
                txtSelectSite.Visibility = Visibility.Visible;

                var sites = from s in shops select s.ShopSite;
                // Sites come from shops already filtered by platform and search text, so the
                // picker offers only sites that have matches.
                cmbSite.ItemsSource = sites.Distinct();
                cmbSite.SelectedItem = SelectSite;
                // While SelectSite is still None, only shops whose site is None are listed until a
                // site is picked.
                shopsControl.ItemsSource = from s in shops where s.ShopSite == this.SelectSite select s;
            }
            else
            {
                if (this.SelectType == _currentShop.ShopType)
                {
                    btnEditImport.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnEditImport.Visibility = Visibility.Visible;
                }
                cmbSite.Visibility = Visibility.Collapsed;
                txtSelectSite.Visibility = Visibility.Collapsed;
                // Switching back to a site-based platform therefore starts with no site chosen.
                SelectSite = ShopSite.None;
                shopsControl.ItemsSource = shops;
            }
            
        }
        private void Start_Click(object sender, RoutedEventArgs e)
        {
            // Closes with true only when at least one shop is ticked; IsDirectImport stays false
            // on this path.
            if (this.SelectShops.Count() > 0)
            {
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("未选择店铺！");
            }
        }

        /// <summary>
        /// Each shop's CheckBox carries its OnlineShop in Tag; checking adds the shop, and
        /// unchecking removes its first equal entry.
        /// </summary>
        private void Select_Click(object sender, RoutedEventArgs e)
        {
            var check = sender as CheckBox;
            OnlineShop item = check.Tag as OnlineShop;
            if (check.IsChecked==true)
            {
                this.SelectShops.Add(item);
            }
            else
            {
                SelectShops.Remove(item);
            }
        }

        private void cmbSite_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var site = sender as ComboBox;
            // The picked item becomes SelectSite, and Search reruns so the list shows that site's
            // shops.
            this.SelectSite = site.SelectedItem.ToEmun(ShopSite.None);
            Search();
        }

        /// <summary>
        /// Does the same as Image_MouseLeftButtonUp, but takes the ShopInfo from the combo box's
        /// selected item rather than an image Tag.
        /// </summary>
        private void shopItemsControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var shopResource = (ShopInfo)((ComboBox)sender).SelectedItem;
            if (shopResource.ShopType != this.SelectType)
            {
                SelectShops.Clear();
            }
            this.SelectType = shopResource.ShopType;
            foreach (var item in this.ShopTypes)
            {
                if (item.ShopType == this.SelectType)
                {
                    item.IsSelect = true;
                    continue;
                }

                item.IsSelect = false;
            }

            this.Search();
        }

        /// <summary>
        /// True only when the dialog was closed through the direct-import button.
        /// </summary>
        public bool IsDirectImport { get; private set; }
        private void DirectImport_Click(object sender, RoutedEventArgs e)
        {
            // Needs the same non-empty selection as Start_Click before closing with true.
            if (this.SelectShops.Count() > 0)
            {
                this.IsDirectImport = true;
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("未选择店铺！");
            }
        }
    }
}
