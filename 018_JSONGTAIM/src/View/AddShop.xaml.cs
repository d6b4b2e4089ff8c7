/*
 * Dialog for authorizing and adding shops. The user copies or opens the address from
 * ShopBLL.GetAuthUrl and signs in in the browser. The user then enters a name and presses Done,
 * which runs ShopBLL.AddShop with the trimmed name through ThreadProxy.Execute. Done therefore
 * belongs after the sign-in. The dialog closes with DialogResult true whenever no error comes
 * back.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.IM.BLL;
using JSON.GTA.Utilities;
using System;
using System.Windows;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// AddShop.xaml 的交互逻辑
    /// </summary>
    public partial class AddShop : BaseWindow
    {
        private readonly ShopBLL _shopBLL;

        public AddShop()
        {
            InitializeComponent();
            _shopBLL = ShopBLL.CreateInstance();
        }

        /// <summary>
        /// 复制授权地址
        /// </summary>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            // The success message appears only when SetText reports true; otherwise nothing is
            // shown.
            if (ClipboardUtility.SetText(_shopBLL.GetAuthUrl()))
            {
                MessageBoxHelper.ShowMessage("复制成功！");
            }
        }

        /// <summary>
        /// 打开授权地址
        /// </summary>
        private void Auth_Click(object sender, RoutedEventArgs e)
        {
            // The Uri constructor throws if GetAuthUrl returns text that is not an absolute URI.
            WebUtility.OpenUrl(new Uri(_shopBLL.GetAuthUrl()));
        }

        /// <summary>
        /// Pressed after the sign-in in the browser; the shops of that sign-in are added under the name given.
        /// </summary>
        private void Done_Click(object sender, RoutedEventArgs e)
        {
            string shopName = txtShopName.Text.Trim();
            if (string.IsNullOrWhiteSpace(shopName))
            {
                MessageBoxHelper.ShowMessage("请输入店铺名称！");
                return;
            }
            progressBar.IsShow = true;
            // Set before the background call so the wait text shows while AddShop runs.
            progressBar.Message = "正在添加店铺，请稍后...";
            ThreadProxy.Execute(() =>
            {
                return _shopBLL.AddShop(shopName);
            }, result =>
            {
                progressBar.IsShow = false;
                // Cleared on finish so a later use of the bar does not show the old text.
                progressBar.Message = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                MessageBoxHelper.ShowMessage("店铺添加成功！");
                // AddShop's returned value is not checked here; any result without an error closes
                // the dialog.
                DialogResult = true;
            });
        }
    }
}
