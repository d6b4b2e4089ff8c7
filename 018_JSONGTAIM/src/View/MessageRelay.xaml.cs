/*
 * Lets the user pick one or more sessions and relay a single message to them. The window wraps the
 * given MessageViewModel and message in a MessageRelayViewModel, which becomes its DataContext.
 * Each selection change copies the list's selected items into that view model's SelectSessions.
 * The search box narrows the visible sessions through a CollectionViewSource filter. Send runs the
 * view model's SendMessage through ThreadProxy and closes the dialog with a true result only when
 * no error is reported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JSON.GTA.ControlLibrary;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.ViewModel;
using JSON.GTA.Utilities;

namespace JSON.GTA.IM.View
{

    /// <summary>
    /// MessageRelay.xaml 的解釋
    /// </summary>
    public partial class MessageRelay : BaseWindow
    {
        private MessageRelayViewModel _relayViewModel;
        /// <summary>
        /// Current search text, read by the filter on each refresh, so it must be assigned before
        /// the view is refreshed.
        /// </summary>
        private string search;

        public MessageRelay(MessageViewModel viewModel, MessageContent message)
        {
            InitializeComponent();
            DataContext = _relayViewModel = new MessageRelayViewModel(viewModel, message);
        }

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            SessionInfo item = e.Item as SessionInfo;
            if (string.IsNullOrWhiteSpace(search)) //如果搜索框内容为空，直接跳出，
            {
                e.Accepted = true;
                return;
            }

            // string.Contains is an ordinal, case-sensitive substring test: search "ab" accepts
            // the title "Tab" but not "TAB".
            if (item.Title.Contains(search)) //如果标题包含搜索框里的内容，则此项满足搜索条件
            {
                e.Accepted = true;
                return;
            }

            e.Accepted = false;//筛选掉与搜索条件不符合的项
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stores the text first, then refreshes the resource view so the filter runs again for
            // every item with the new value.
            search = txtSearch.Text;
            ((CollectionViewSource)FindResource("DatasViewSource"))?.View?.Refresh();
        }

        /// <summary>
        /// 转发消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            _relayViewModel.IsWait = true;
            _relayViewModel.WaitMessage = "正在转发消息，请稍后...";
            ThreadProxy.Execute(_relayViewModel.SendMessage, result =>
            {
                // The busy state is cleared before the error check, so it is reset on both failure
                // and success.
                _relayViewModel.IsWait = false;
                _relayViewModel.WaitMessage = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                MessageBoxHelper.ShowMessage("转发完成");
                DialogResult = true;
            });
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new list is assigned on every change, so the setter sees a new reference and
            // raises its change notification.
            _relayViewModel.SelectSessions = listView.SelectedItems.Cast<SessionInfo>().ToList();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var session = (sender as ImageButton).Tag as SessionInfo;
            // Removing from SelectedItems raises SelectionChanged, which rebuilds SelectSessions
            // without this session.
            listView.SelectedItems.Remove(session);
        }
    }
}
