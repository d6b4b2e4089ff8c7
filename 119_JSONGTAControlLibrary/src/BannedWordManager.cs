/*
 * Shows a shop's platform prohibited words beside the shop's white list, and lets the user add and
 * remove white-list words. When the window loads, both lists are fetched in one ThreadProxy job
 * and bound on its callback. Each add or delete calls the prohibited-word client directly and then
 * reloads both lists, so the view reflects what the server now holds. The tort-setting button only
 * invokes the action the caller passed in.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The banned-word manager of a shop: its platform's prohibited words (read from the account
    /// server) and the shop's white list, whose words the prohibited-word check lets through; the
    /// tort setting button opens the caller's own setting window.
    /// </summary>
    public class BannedWordManager : BaseWindow
    {
        private readonly OnlineShop _shop;
        /// <summary>
        /// The prohibited list shows each item's Word property. The white list holds plain strings,
        /// which DeleteWhiteWord relies on when it casts SelectedItem to string.
        /// </summary>
        private readonly ListBox _prohibited = new ListBox { Width = 220, Height = 280, DisplayMemberPath = "Word" };
        private readonly ListBox _white = new ListBox { Width = 220, Height = 250 };
        private readonly TextBox _word = new TextBox { Width = 150 };

        /// <summary>
        /// tortSetting may be null; the setting button then does nothing, because of the
        /// null-conditional invoke.
        /// </summary>
        public BannedWordManager(OnlineShop shop, Action tortSetting)
        {
            _shop = shop;
            Title = "违禁词管理";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var add = new Button { Content = "添加", MinWidth = 60, Margin = new Thickness(6, 0, 0, 0) };
            var delete = new Button { Content = "删除", MinWidth = 60, Margin = new Thickness(0, 6, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            var setting = new Button { Content = "侵权处理设置", Padding = new Thickness(10, 2, 10, 2), Margin = new Thickness(0, 10, 0, 0), HorizontalAlignment = HorizontalAlignment.Left };
            add.Click += (s, e) => AddWhiteWord();
            delete.Click += (s, e) => DeleteWhiteWord();
            setting.Click += (s, e) => tortSetting?.Invoke();

            var left = new StackPanel();
            left.Children.Add(new TextBlock { Text = "平台违禁词", Margin = new Thickness(0, 0, 0, 4) });
            left.Children.Add(_prohibited);
            var addRow = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 6) };
            addRow.Children.Add(_word);
            addRow.Children.Add(add);
            var right = new StackPanel { Margin = new Thickness(12, 0, 0, 0) };
            right.Children.Add(new TextBlock { Text = "店铺白名单", Margin = new Thickness(0, 0, 0, 4) });
            right.Children.Add(addRow);
            right.Children.Add(_white);
            right.Children.Add(delete);
            var lists = new StackPanel { Orientation = Orientation.Horizontal };
            lists.Children.Add(left);
            lists.Children.Add(right);
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(lists);
            panel.Children.Add(setting);
            Content = panel;
            // The first fetch starts when the window has loaded, not in the constructor.
            Loaded += (s, e) => Load();
        }

        private void Load()
        {
            // Both calls run in one worker job, and the results come back as one array: index 0
            // holds the prohibited words and index 1 the shop's white-list entries. An error from
            // the job shows a message and leaves both lists as they were.
            ThreadProxy.Execute(() => new object[]
            {
                ApiClient.GetProhibitedClient().GetProhibitedWords(_shop.ShopType),
                ApiClient.GetProhibitedClient().GetWhiteWordsByShop(_shop.ShopId)
            }, result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage("读取违禁词失败：" + result.Error.Message);
                    return;
                }
                var lists = (object[])result.Result;
                _prohibited.ItemsSource = lists[0] as System.Collections.IEnumerable;
                // If the white-list result is not a List of ShopWords, the null-conditional yields
                // null and the list is emptied; otherwise each entry is reduced to its Word
                // string.
                _white.ItemsSource = (lists[1] as System.Collections.Generic.List<API.Contract.ShopWords>)?.Select(w => w.Word).ToList();
            });
        }

        private void AddWhiteWord()
        {
            // The input is trimmed; blank or all-space input returns without calling the server.
            var word = _word.Text.Trim();
            if (word.Length == 0)
                return;
            // On failure a message is shown, but the box is still cleared and both lists are
            // reloaded.
            if (!ApiClient.GetProhibitedClient().AddWhiteWord(_shop.ShopId, word))
                MessageBoxHelper.ShowMessage("添加白名单失败！");
            _word.Clear();
            Load();
        }

        private void DeleteWhiteWord()
        {
            // Nothing selected gives null here, so the user is prompted and no call is made.
            var word = _white.SelectedItem as string;
            if (word == null)
            {
                MessageBoxHelper.ShowMessage("请选择白名单中的词！");
                return;
            }
            // The lists are reloaded whether or not the delete succeeded.
            if (!ApiClient.GetProhibitedClient().DeleteWhiteWord(_shop.ShopId, word))
                MessageBoxHelper.ShowMessage("删除白名单失败！");
            Load();
        }
    }
}
