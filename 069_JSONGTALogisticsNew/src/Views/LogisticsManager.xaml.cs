/*
 * Manages logistics channels in a searchable list bound to a LogisticsBLL instance: it opens the
 * company picker and the channel editor, deletes channels, toggles their enabled flag and filters
 * rows by a keyword. Text typed into txtSearch is stored in SearchValue, and the list is refreshed
 * so the filter handlers reread it. Disabling a channel first finds the enabled order rules that
 * point at it and, once the user agrees in ChannelHint, disables those rules before the channel.
 * Background work goes through ThreadProxy.Execute, with IsWaiting and WaitMessage set before and
 * cleared in the callback.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.Utilities;
using System.Windows.Data;
using Garnevex.Logistics.Sdk.Enums;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// LogisticsManager.xaml 的交互逻辑
    /// </summary>
    public partial class LogisticsManager : BaseWindow
    {
        LogisticsBLL logisticsBLL;

        public LogisticsManager()
        {
            this.InitializeComponent();
            this.DataContext = logisticsBLL = LogisticsBLL.CreateInstance();
        }

        private void AddChannel_Click(object sender, RoutedEventArgs e)
        {
            new SelectLogisticsCompany(false).ShowDialog();
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink li = sender as Hyperlink;
            API.Contract.Entity.LogisticsManager lo = li.Tag as API.Contract.Entity.LogisticsManager;
            // The editor gets a LogisticsCompany built from the row, with the stored
            // LogisticsCompany number cast to LogisticsCompanyEnum, plus the row itself to edit.
            new AddLogisticsChannel(new Model.LogisticsCompany
            {
                CompanyEnum = (LogisticsCompanyEnum)lo.LogisticsCompany,
                Title = lo.CompanyName
            }, lo).ShowDialog();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            API.Contract.Entity.LogisticsManager info = link.Tag as API.Contract.Entity.LogisticsManager;
            if (MessageBoxHelper.Confirm("确定删除(" + info.Name + ")?"))
            {
                logisticsBLL.IsWaiting = true;
                logisticsBLL.WaitMessage = "正在删除，请稍后...";
                ThreadProxy.Execute(() =>
                {
                    return logisticsBLL.DeleteLogistics(info.SeqId);
                }, result =>
                {
                    logisticsBLL.IsWaiting = false;
                    logisticsBLL.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // Only a true return shows the success message; false gives no message.
                        if ((bool)result.Result)
                        {
                            MessageBoxHelper.ShowMessage("删除成功");
                        }
                    }
                }, null);
            }
        }

        /// <summary>
        /// Search keyword read by both filter handlers; null or whitespace lets every row through.
        /// </summary>
        string SearchValue;

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            API.Contract.Entity.LogisticsManager item = (API.Contract.Entity.LogisticsManager)e.Item;
            if (string.IsNullOrWhiteSpace(this.SearchValue))
            {
                e.Accepted = true;
                return;
            }
            string keyword = this.SearchValue.ToLower();
            // Matching is a case-insensitive substring test, with both sides lowered, on
            // CompanyName, Account.Name, LogisticsChannelName or Name, and any one hit keeps the
            // row; for example the keyword "ex" keeps a row whose CompanyName is "Express".
            if (item.CompanyName.ToLower().Contains(keyword) || item.Account.Name.ToLower().Contains(keyword) || item.LogisticsChannelName.ToLower().Contains(keyword) || item.Name.ToLower().Contains(keyword))
            {
                e.Accepted = true;
                return;
            }
            else
            {
                e.Accepted = false;
                return;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The refresh reruns filtering over listView, so the rows follow the new SearchValue
            // at once.
            SearchValue = txtSearch.Text;
            listView.Refresh();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            API.Contract.Entity.LogisticsManager data = cb.Tag as API.Contract.Entity.LogisticsManager;
            OrderLogisticsRuleBLL ruleBLL = OrderLogisticsRuleBLL.CreateInstances();

            // Checking a box always goes ahead; only unchecking can be stopped by the ChannelHint
            // dialog.
            bool canOpen = true;

            LogistucsChannelRuleModel[] ruleNames = null;
            // IsChecked is read after the click has already toggled it, so any value other than
            // true means the channel is being turned off.
            if (cb.IsChecked != true)
            {
                // Picks enabled rules that name this channel either as LogisticsId or inside
                // LogisticsIds; a null LogisticsIds counts as no match.
                ruleNames = ruleBLL.ChannelRules.WhereForThread(s => s.IsEnable && (s.LogisticsId == data.SeqId || (s.LogisticsIds?.Contains(data.SeqId) ?? false))).ToArray();

                if (ruleNames.IsEmptyAndGreaterThanZero())
                {
                    // Closing the hint with anything but a true result, null included, cancels the
                    // change.
                    canOpen = new ChannelHint(ruleNames).ShowDialog() ?? false;
                }
            }

            if (canOpen)
            {
                logisticsBLL.IsWaiting = true;
                logisticsBLL.WaitMessage = "正在处理中，请稍后...";
                ThreadProxy.Execute(() =>
                {
                    if (ruleNames.IsEmptyAndGreaterThanZero())
                    {
                        // This runs before SetLogisticsIsEnable, so the listed rules are switched
                        // off even if the channel call then fails.
                        ruleBLL.SetEnableRule(false, true, ruleNames.Select(s => s.SeqId).ToArray());
                    }
                    // data.IsEnable is sent as it stands at this point; this handler never sets
                    // it.
                    return logisticsBLL.SetLogisticsIsEnable(data.SeqId, data.IsEnable);
                }, result =>
                {
                    logisticsBLL.IsWaiting = false;
                    logisticsBLL.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                }, null);
            }
            else
            {
                // Cancelling puts the box back to checked, because the channel stays enabled.
                cb.IsChecked = true;
            }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            logisticsBLL.Refresh();
        }

        private void listView_Filter(object sender, Controls.FilterEventArgs e)
        {
            API.Contract.Entity.LogisticsManager item = (API.Contract.Entity.LogisticsManager)e.Item;
            if (string.IsNullOrWhiteSpace(this.SearchValue))
            {
                e.Accepted = true;
                return;
            }
            string keyword = this.SearchValue.ToLower();
            // Same match as the other filter, except that a null field or a null Account counts as
            // no match for that field.
            if (item.CompanyName?.ToLower().Contains(keyword) == true || item.Account?.Name?.ToLower().Contains(keyword) == true || item.LogisticsChannelName?.ToLower().Contains(keyword) == true || item.Name?.ToLower().Contains(keyword) == true)
            {
                e.Accepted = true;
                return;
            }
            else
            {
                e.Accepted = false;
                return;
            }
        }
    }
}
