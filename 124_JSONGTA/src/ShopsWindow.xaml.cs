/*
 * Builds the main window's shop tree, its platform menus and the logistics centre entries, all
 * driven by AppContext. The Add Shop menu gets one entry per platform in ShopControllers.Table,
 * and every change to AppContext.AssociatedShops rebuilds the tree from AppContext.TopLevelShops.
 * Selecting a shop in the tree sets AppContext.CurrentShop and loads its controller's menus; the
 * menu, settings and centre handlers then read that current shop. No current shop is needed for
 * the tree itself, but the menus and settings do nothing until one is selected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt;
using JSON.GTA.LogisticsNew.Views;

namespace JSON.GTA
{
    /// <summary>
    /// The main window: the account's shops by platform, child shops under their parent; the current
    /// shop's menus, each opening its controller's page; adding shops, the shop's settings and the carriers.
    /// </summary>
    public partial class ShopsWindow : BaseWindow
    {
        public ShopsWindow()
        {
            InitializeComponent();
            // The order of the Add Shop entries follows the dictionary's keys, so a platform added
            // to the table appears here with no further change.
            foreach (var shopType in ShopControllers.Table.Keys)
            {
                var item = new MenuItem { Header = shopType.ToString() };
                // The foreach variable is fresh for each pass, so every entry's handler opens the
                // form for its own platform.
                item.Click += (s, e) => ShopFormWindow.AddShop(shopType, ShopControllers.For(shopType));
                addShop.Items.Add(item);
            }
            // Any add, remove or replace in the associated shops, such as ShopForm.Add swapping a
            // known shop for the one the server kept, redraws the whole tree.
            AppContext.AssociatedShops.CollectionChanged += (s, e) => ListShops();
            ListShops();
        }

        private void ListShops()
        {
            // The tree is rebuilt from scratch rather than patched, so repeated changes never
            // leave stale or doubled nodes.
            shops.Items.Clear();
            foreach (var platform in AppContext.TopLevelShops.GroupBy(s => s.ShopType))
            {
                var item = new TreeViewItem { Header = platform.Key.ToString(), IsExpanded = true };
                foreach (var shop in platform)
                {
                    item.Items.Add(ShopItem(shop));
                }
                shops.Items.Add(item);
            }
        }

        private static TreeViewItem ShopItem(OnlineShop shop)
        {
            string title = null;
            try
            {
                // A shop without a controller yields null here and falls through to the name chain
                // below.
                title = shop.Contrller?.GetTitle(shop);
            }
            catch (NotSupportedException)
            {
                // A platform without its own titles (TikTok) shows the shop's name.
            }
            // For example, a shop with no title, no nickname and ShopName "A" shows "A"; with none
            // of these set, it shows ShopIdentity.
            var item = new TreeViewItem { Header = title ?? shop.Nickname ?? shop.ShopName ?? shop.ShopIdentity, Tag = shop, IsExpanded = true };
            // Child shops nest recursively under their parent node; a null ChildShops list adds
            // none.
            foreach (var child in shop.ChildShops ?? Enumerable.Empty<OnlineShop>())
            {
                item.Items.Add(ShopItem(child));
            }
            return item;
        }

        private void Shops_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var shop = (e.NewValue as TreeViewItem)?.Tag as OnlineShop;
            if (shop == null)
            {
                return;
            }
            AppContext.CurrentShop = shop;
            // A shop without a controller gets a null source, which empties the menus left from
            // the previous shop.
            menus.ItemsSource = shop.Contrller != null ? shop.Contrller.NavigationMenus : null;
        }

        private void Menus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var shop = AppContext.CurrentShop;
            // Menus left empty, or a selection that is not a NavigationMenus, open no page.
            if (shop == null || shop.Contrller == null || !(menus.SelectedItem is NavigationMenus))
            {
                return;
            }
            try
            {
                page.Navigate(shop.Contrller.CreateNewPage(shop, (NavigationMenus)menus.SelectedItem));
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            var shop = AppContext.CurrentShop;
            // The controller's Setting command decides for itself, through CanExecute, whether
            // this shop can be set up.
            if (shop != null && shop.Contrller != null && shop.Contrller.Setting != null && shop.Contrller.Setting.CanExecute(shop))
            {
                shop.Contrller.Setting.Execute(shop);
            }
        }

        private void Logistics_Click(object sender, RoutedEventArgs e)
        {
            new LogisticsWindow().ShowDialog();
        }

        /// <summary>
        /// Opens a window of the logistics centre for the current shop's platform; its submit window gets
        /// the shop's orders awaiting shipment, and its print window the parcels submitted there.
        /// </summary>
        private void Centre_Click(object sender, RoutedEventArgs e)
        {
            // With no current shop the centre windows get the enum's default value.
            var shopType = AppContext.CurrentShop != null ? AppContext.CurrentShop.ShopType : default(ShopType);
            switch ((e.OriginalSource as MenuItem)?.Tag as string)
            {
                case "Submit":
                    // AwaitingShipment returns an empty list for a null shop, so no selection also
                    // ends at the message below.
                    var orders = LogisticsCentre.SubmitOrders(ShopOrders.AwaitingShipment(AppContext.CurrentShop));
                    if (orders.Count == 0)
                    {
                        MessageBoxHelper.ShowMessage("当前店铺没有待发货订单");
                        return;
                    }
                    // Matching the orders to the channel rules again is the platform's order layer's; none in the build does it.
                    new LogisticsSubmit(orders, shopType, (matched, refresh) => { throw new NotSupportedException("当前平台的订单不能按渠道规则重新匹配物流"); }, null, null).ShowDialog();
                    // Runs once the submit window closes, whatever its result.
                    LogisticsCentre.KeepSubmitted(orders);
                    break;
                case "Print":
                    var setting = new PrintSettingView();
                    // The marks set in the print window stay on its parcels: the start keeps no orders of its own to mark.
                    if (setting.ShowDialog() == true)
                        new PrintManagerView(setting.PrintSetting, LogisticsCentre.Submitted, marked => { }).ShowDialog();
                    break;
                case "Labels":
                    var company = new SelectLogisticsCompany(true);
                    if (company.ShowDialog() == true)
                        new NewPrintManagerView(shopType, company.SelectCompany.CompanyEnum).ShowDialog();
                    break;
                case "Channels": new LogisticsManager().ShowDialog(); break;
                case "Rules": new ChannelRuleManager(shopType).ShowDialog(); break;
                // The mapping window reads the same awaiting-shipment orders as the submit case.
                case "Mapping": new LogisticsMapping(LogisticsCentre.ShippingWays(ShopOrders.AwaitingShipment(AppContext.CurrentShop), shopType), shopType).ShowDialog(); break;
                case "Freights": new FreightManager().ShowDialog(); break;
                case "Risks": new RiskCountrys(RiskType.High).ShowDialog(); break;
                // A tag matching no case opens nothing.
                case "Receipts": new ReceiptRecordManage().ShowDialog(); break;
            }
        }
    }
}
