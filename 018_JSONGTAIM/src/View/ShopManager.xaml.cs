/*
 * Lists the added shops for managing. The window binds to the ShopBLL instance from
 * CreateInstance. Each row's hyperlink Tag carries its ImShopInfo into the handlers that open the
 * rename, refresh-authorization and add dialogs. Deletion asks for confirmation, then, in one
 * ThreadProxy call, deletes the shop and on success removes that shop's sessions from the
 * MessageViewModel passed in, before the list is refreshed.
 */
using JSON.GTA.IM.BLL;
using JSON.GTA.IM.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.IM.ViewModel;
using JSON.GTA.Controls;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// ShopManager.xaml 的交互逻辑
    /// </summary>
    public partial class ShopManager : BaseWindow
    {
        private ShopBLL _shopBLL;
        /// <summary>
        /// Used only to remove a deleted shop's sessions from Datas, so the session list stays in
        /// step with the shop list.
        /// </summary>
        private readonly MessageViewModel _messageViewModel;

        public ShopManager(MessageViewModel messageViewModel)
        {
            InitializeComponent();
            _messageViewModel = messageViewModel;
            DataContext = _shopBLL = ShopBLL.CreateInstance();
        }

        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {

        }

        private void DeleteShop_Click(object sender, RoutedEventArgs e)
        {
            var link = (Hyperlink)sender;
            var shop = link.Tag as ImShopInfo;
            if (MessageBoxHelper.ConfirmYesNo("删除店铺提示", "删除店铺时，该店铺所有消息内容、订单及商品都将被清空，且不能恢复，是否删除？", this))
            {
                _shopBLL.IsWaiting = true;
                _shopBLL.WaitMessage = "正在删除店铺，请稍后...";
                ThreadProxy.Execute(() =>
                {
                    // The session removal runs only after DeleteShop returns true, inside the same
                    // delegate, so a failed delete leaves sessions untouched; rows are matched on
                    // ShopId.
                    bool result = _shopBLL.DeleteShop(shop.ShopId, shop.ShopIdentity);
                    if (result)
                        _messageViewModel.Datas.RemoveAllForThread(s => s.ShopId == shop.ShopId);
                    return result;
                },result =>
                {
                    // The busy state is cleared before the error check, covering both outcomes.
                    _shopBLL.IsWaiting = false;
                    _shopBLL.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }

                    if (result.Result as bool? == true)
                    {
                        MessageBoxHelper.ShowMessage("删除成功！");
                        this.listView.Refresh();
                    }
                });
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            ImShopInfo shop = link.Tag as ImShopInfo;
            // EditShopName receives only the shop id, not the shop object.
            new EditShopName(shop.ShopId).ShowDialog();
        }

        private void AddShop_Click(object sender, RoutedEventArgs e)
        {
            new AddShop().ShowDialog();
        }

        private void ShopTypes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            // Passes the row's shop, whose name and site the dialog uses for its title and
            // authorization URL.
            new RefreshShop(link.Tag as ImShopInfo).ShowDialog();
        }
    }
}
