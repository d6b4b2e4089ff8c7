/*
 * Code-behind for the chat page. It makes a MessageViewModel the DataContext and filters the
 * session list with Accepts, which reads the view model's chosen shop and site. When the view
 * model raises Filter, the filter is assigned again and the list re-checks every session.
 * Send_Click posts plain text to the chosen session through the view model and clears the box only
 * when the send returns true. The toolbar buttons open the shop manager, add-shop and quick-reply
 * settings dialogs modally.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.ViewModel;
using JSON.GTA.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// MessageManage.xaml 的交互逻辑: the chat centre page (sessions, messages, send box).
    /// </summary>
    public partial class MessageManage : Page
    {
        private readonly MessageViewModel _viewModel;

        public MessageManage()
        {
            InitializeComponent();
            // The view model must exist before the filter is set, because Accepts reads it.
            DataContext = _viewModel = new MessageViewModel();
            _viewModel.Filter += ViewModel_Filter;
            sessionList.Items.Filter = Accepts;
        }

        private void ViewModel_Filter(object sender, EventArgs e)
        {
            // Assigning the filter again, even the same delegate, makes WPF re-run it over every
            // item; this is how a change of shop or site reaches the list.
            sessionList.Items.Filter = Accepts;
        }

        /// <summary>
        /// A session stays when its shop is the chosen shop and on the chosen site; the "all" entries
        /// (ShopId -1, the first site) let every session through.
        /// </summary>
        private bool Accepts(object item)
        {
            // A direct cast, so the list is expected to hold only SessionInfo items.
            var session = (SessionInfo)item;
            var shop = _viewModel.SelectShop;
            // Example: if the chosen shop is 5 and the session's shop is 7, the session is hidden.
            // With no chosen shop, or the -1 entry, this check passes.
            if (shop != null && shop.ShopId != -1 && shop.ShopId != session.ShopId)
                return false;
            var site = _viewModel.SelectSite;
            // Example: with ShopSites ["A","MY"], choosing "A" passes every session, while
            // choosing "MY" passes only sessions whose shop's ShopSite is "MY".
            if (string.IsNullOrWhiteSpace(site) || site == _viewModel.ShopSites?.FirstOrDefault())
                return true;
            // A session whose shop is missing from ShopInfos, or any session when ShopInfos is
            // null, compares null with the site and is hidden.
            return _viewModel.ShopBLL.ShopInfos?.FirstOrDefault(s => s.ShopId == session.ShopId)?.ShopSite == site;
        }

        /// <summary>
        /// The right-click commands find the page's view model through the message they are given.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // A menu not bound to a MessageInfo, or a message without Content, is left unchanged.
            var content = ((sender as ContextMenu).DataContext as MessageInfo)?.Content;
            if (content != null)
                content.OwnerViewModel = _viewModel;
        }

        private void Templates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking a quick reply replaces whatever was typed; nothing is sent until Send is
            // pressed.
            if (templates.SelectedItem is MessageTemp temp)
                txtMessage.Text = temp.MessageContext;
        }

        private void Send_Click(object sender, RoutedEventArgs e)
        {
            // The session is captured before the background call, so changing the selection
            // mid-send does not redirect the message.
            var session = _viewModel.SelectSession;
            // Not trimmed, unlike the dialogs: the text goes out as typed, and only
            // whitespace-only input is refused.
            string txt = txtMessage.Text;
            if (session == null || string.IsNullOrWhiteSpace(txt))
            {
                MessageBoxHelper.ShowMessage("请选择一个会话并输入消息！");
                return;
            }
            ThreadProxy.Execute(() =>
            {
                return _viewModel.Send(session, new SendMessage { TemplateId = MessageTemplate.Txt, Txt = txt });
            }, result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                // On false, the text stays in the box so it can be sent again.
                if (result.Result as bool? == true)
                    txtMessage.Clear();
            });
        }

        private void ShopManager_Click(object sender, RoutedEventArgs e)
        {
            // Only this dialog is given the page's view model.
            new ShopManager(_viewModel).ShowDialog();
        }

        private void AddShop_Click(object sender, RoutedEventArgs e)
        {
            new AddShop().ShowDialog();
        }

        private void MessageSetter_Click(object sender, RoutedEventArgs e)
        {
            new MessageSetter().ShowDialog();
        }
    }
}
