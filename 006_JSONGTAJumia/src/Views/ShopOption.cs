/*
 * Shows the shop's site and account, lets the user change its nickname, and opens its data folder.
 * Saving writes the nickname into the shop object and sends the shop to the shop client's AddShop.
 * The window closes with DialogResult true only when that call returns without an exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Jumia.Views
{
    /// <summary>
    /// The shop's options: its display name, kept on the account server, and its data folder.
    /// </summary>
    public class ShopOption : BaseWindow
    {
        private readonly OnlineShop _shop;
        private readonly TextBox _nickname;

        public ShopOption(OnlineShop shop)
        {
            _shop = shop;
            Title = "网店设置";
            Width = 420;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _nickname = new TextBox { Text = shop.Nickname, Margin = new Thickness(0, 4, 0, 4) };
            var folder = new Hyperlink(new Run("打开网店数据目录"));
            // GetShopDBPath is called when the link is clicked, not when the window opens.
            folder.Click += (s, e) => ProcessHelper.OpenDirectory(_shop.GetShopDBPath(true));
            var save = new Button { Content = "保存", Width = 80, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right };
            save.Click += Save_Click;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = string.Format("{0}  {1}", shop.ShopSite, shop.ShopAccount) });
            panel.Children.Add(new TextBlock { Text = "网店别名：" });
            panel.Children.Add(_nickname);
            panel.Children.Add(new TextBlock(folder));
            panel.Children.Add(save);
            Content = panel;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            var nickname = _nickname.Text.Trim();
            // The nickname is trimmed first, so one made only of spaces counts as empty; 1 to 50
            // characters are accepted.
            if (nickname.Length == 0 || nickname.Length > 50)
            {
                MessageBoxHelper.ShowMessage("网店别名不能为空，且不能超过50个字符");
                return;
            }
            try
            {
                _shop.Nickname = nickname;
                ApiClient.GetShopClient().AddShop(_shop);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // On failure the message is shown and the window stays open.
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }
    }
}
