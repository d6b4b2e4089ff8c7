/*
 * Guides the user through renewing a shop's authorization. The URL that RefreshShopUrl returns for
 * the shop's site is either copied to the clipboard or opened directly. Either action swaps the
 * Auth button for the Done button. Done then calls RefreshShop through ThreadProxy behind a
 * progress bar and closes the dialog with a true result when the call returns true.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.IM.BLL;
using JSON.GTA.IM.Model;
using JSON.GTA.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// RefreshShop.xaml 的交互逻辑
    /// </summary>
    public partial class RefreshShop : BaseWindow
    {
        private readonly ShopBLL _shopBLL;

        /// <summary>
        /// Shop given to the constructor: its name goes into the title, and its site and the object
        /// itself drive the URL and the refresh.
        /// </summary>
        private ImShopInfo _shop;

        public RefreshShop(ImShopInfo shop)
        {
            InitializeComponent();

            Title = "刷新店铺授权(" + shop.ShopName + ")";
            this._shop = shop;
            this._shopBLL = ShopBLL.CreateInstance();
        }

        /// <summary>
        /// 复制授权地址
        /// </summary>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            // The buttons are swapped only when SetText reports success, so a failed copy leaves
            // the user on the Auth step.
            if (ClipboardUtility.SetText(_shopBLL.RefreshShopUrl(_shop.ShopSite)))
            {
                MessageBoxHelper.ShowMessage("复制成功！");
                btnAuth.Visibility = Visibility.Collapsed;
                btnDone.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 打开授权地址
        /// </summary>
        private void Auth_Click(object sender, RoutedEventArgs e)
        {
            WebUtility.OpenUrl(new Uri(_shopBLL.RefreshShopUrl(_shop.ShopSite)));
            btnAuth.Visibility = Visibility.Collapsed;
            btnDone.Visibility = Visibility.Visible;
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            progressBar.IsShow = true;
            progressBar.Message = "正在刷新店铺，请稍后...";
            ThreadProxy.Execute(() =>
            {
                return _shopBLL.RefreshShop(_shop);
            }, result =>
            {
                // The progress bar is hidden before the error check so it clears on both outcomes;
                // a false result leaves the dialog open with no message.
                progressBar.IsShow = false;
                progressBar.Message = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                if (result.Result as bool? == true)
                {
                    MessageBoxHelper.ShowMessage("店铺刷新成功！");
                    DialogResult = true;
                }
            });
        }
    }
}
