/*
 * Shows print records in a WPF window through a PrintManagerViewModel and runs marking and
 * reprinting on background threads through ThreadProxy. The constructor builds the view model from
 * the print setting, the record list and the mark-saving delegate. It then subscribes to category
 * changes and applies the tool state once. Searching, pressing Enter or clearing the search box
 * all go through refresh, which re-applies tool state, re-filters the list and asks the view model
 * to recount. Row operations act on the list's current selection and stop with a message when
 * nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Controls;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Views;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using System.Windows.Input;
using System.Windows.Documents;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// PrintManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintManagerView : BaseWindow
    {
        /// <summary>
        /// Set once in the constructor and shared with the DataContext; the UI handlers and the
        /// background-work callbacks both read and write it.
        /// </summary>
        private PrintManagerViewModel viewModel;              // 视图模型
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="printSetting">打印设置</param>
        /// <param name="models">消息模型</param>
        /// <param name="orderMarks">标记设置</param>
        public PrintManagerView(PrintSettingModel printSetting, List<PrintManagerModel> models, LogisticsDelegate.SaveOrderMarks orderMarks)
        {
            this.InitializeComponent();
            // SelectedCategoryChanged is called directly after subscribing so the tool state
            // matches the starting category without waiting for a change event.
            this.DataContext = viewModel = new PrintManagerViewModel(printSetting, models, orderMarks);
            viewModel.SelectedCategoryChanged += this.ViewModel_SelectedCategoryChanged;
            this.SelectedCategoryChanged();
            this.Closing += PrintManagerView_Closing;
        }

        private void PrintManagerView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While IsWaiting is true the close is cancelled; the reprint callback sets it back to
            // false once printing ends.
            if (viewModel.IsWaiting)
            {
                MessageBoxHelper.ShowMessage("正在打印中，不可以关闭");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 选择分类修改时
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void ViewModel_SelectedCategoryChanged(object sender, ComponentModel.ChangedEventArgs<PrintManagerViewModel.Category> e)
        {
            this.SelectedCategoryChanged();
        }

        /// <summary>
        /// 选择分类修改时
        /// </summary>
        private void SelectedCategoryChanged()
        {
            // The category event may arrive off the UI thread; in that case the method re-enters
            // itself through Dispatcher.Invoke, which blocks until the UI thread has run it,
            // because tools and the list may only be touched there.
            if (Application.Current.IsUIThread())
            {
                // With no selected category nothing changes: tools keep their previous enabled
                // state and the list is not re-filtered.
                if (viewModel.SelectedCategory != null)
                {
                    foreach (var tool in tools.Tools)
                    {
                        // A tool with no Tag is always enabled; otherwise it is enabled when the
                        // status text appears anywhere in its Tag, e.g. Tag "Printed,Failed" with
                        // Status Printed gives IndexOf 0, so the tool is enabled.
                        if (tool.Tag == null || tool.Tag.ToString().IndexOf(viewModel.SelectedCategory.Status.ToString()) != -1)
                        {
                            tool.IsEnabled = true;
                        }
                        else
                        {
                            tool.IsEnabled = false;
                        }
                    }
                    // Refresh re-runs listView_Filter over every item so the visible rows follow
                    // the new category.
                    this.listView.Refresh();
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(SelectedCategoryChanged));
            }
        }

        /// <summary>
        /// 过滤数据
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void listView_Filter(object sender, FilterEventArgs e)
        {
            // The accept-or-hide decision for each row is made entirely by the view model.
            e.Accepted = viewModel.Filter(e.Item);
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void SelectAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsChecked is nullable; only true selects all, while false or an indeterminate null
            // clears the selection.
            if (((CheckBox)sender).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }

        /// <summary>
        /// 预览
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void Preview_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The hyperlink Tag is bound to the row's PrintUrl (its label file), and the file is opened with the
            // shell's default handler for its type.
            System.Diagnostics.Process.Start(((Hyperlink)sender).Tag.ToString());
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void Searce_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Search does no separate query here; it re-filters the loaded rows and recounts
            // through refresh.
            this.refresh();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void refresh()
        {
            // Tool state and the list filter are refreshed first, then the view model recounts.
            this.SelectedCategoryChanged();
            viewModel.ReCount();
        }

        /// <summary>
        /// 文本框检索
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return triggers a refresh; other keys just edit the text.
            if (e.Key == Key.Return)
            {
                this.refresh();
            }
        }

        /// <summary>
        /// 搜索框清空时刷新
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the box restores the unfiltered view at once, without needing Enter.
            if (string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                this.refresh();
            }
        }
        /// <summary>
        /// 检查是否选中数据
        /// </summary>
        /// <returns>结果</returns>
        private bool CheckSelect()
        {
            // Shared guard for every row operation; it shows the message itself, so callers only
            // check the result.
            if (this.listView.SelectedItems.Count > 0)
            {
                return true;
            }
            MessageBoxHelper.ShowMessage("请选择要操作的数据");
            return false;
        }
        /// <summary>
        /// 预览渠道管理快递
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void ChannelManager_Click(object sender, RoutedEventArgs e)
        {
            new LogisticsManager().ShowDialog();
        }

        /// <summary>
        /// 复制物流号
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSelect())
            {
                var list = this.listView.SelectedItems.Cast<PrintManagerModel>();
                // Writes one PackageId per line, in the order of the list's SelectedItems.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list.Select(s => s.PackageId)));
            }
        }
        /// <summary>
        /// 标记
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void Mark_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element is passed because the MarkItem to apply rides on its Tag; plain
            // marking uses isException false and EachSingle.
            this.OnMark(e.OriginalSource, false, MarkType.EachSingle);
        }

        /// <summary>
        /// 标记
        /// </summary>
        /// <param name="originalSource">原始事件的发起者</param>
        /// <param name="isException">是否为异常</param>
        /// <param name="markType">标记类型</param>
        private void OnMark(object originalSource, bool isException, MarkType markType)
        {
            MarkItem mark = ((FrameworkElement)originalSource).Tag as MarkItem;
            // Specify opens the mark dialog and returns before the selection check, so it works
            // with no rows selected.
            if (mark.Type == MarkItemType.Specify)
            {
                MarkView.ShowDialog(Window.GetWindow(this), markType);
                return;
            }
            if (CheckSelect())
            {
                var list = this.listView.SelectedItems.Cast<PrintManagerModel>();
                // The progress bar shown here is hidden again in UpdateMarksCallback.
                this.progressBar.IsShow = true;
                this.progressBar.Message = "正在更新标记，请稍后...";
                // The selection is copied into an array on the UI thread before the work runs, so
                // the background lambda never reads the ListView. MarkAdd wraps the parent's
                // single MemberMark in an array, MarkRemove passes it directly, and RemoveAll uses
                // the isException flag.
                ThreadProxy.Execute(new Func<PrintManagerModel[], MarkItem, bool, object[]>((_items, _mark, _isException) =>
                {
                    if (_mark.Type == MarkItemType.MarkAdd)
                    {
                        return new object[] { viewModel.AddMark(_items, new MemberMark[] { _mark.Parent.Value }), _items };
                    }
                    else if (_mark.Type == MarkItemType.MarkRemove)
                    {
                        return new object[] { viewModel.RemoveMark(_items, _mark.Parent.Value), _items };
                    }
                    else if (_mark.Type == MarkItemType.RemoveAll)
                    {
                        return new object[] { viewModel.RemoveAllMark(_items, _isException), _items };
                    }
                    // Any other mark type changes nothing and returns false; each branch returns
                    // the result and the items as an array.
                    return new object[] { false, _items };
                }), list.ToArray(), mark, isException, new Action<ThreadProxyCallbackResult>(this.UpdateMarksCallback));
            }
        }

        /// <summary>
        /// 更新标记回调函数
        /// </summary>
        /// <param name="result">线程代理回调结果</param>
        private void UpdateMarksCallback(ThreadProxyCallbackResult result)
        {
            // The progress bar is hidden whether the work succeeded or failed; a message appears
            // only when HasError is set.
            this.progressBar.IsShow = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        /// <summary>
        /// 重打
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void Retry_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSelect())
            {
                PrintSettingView view = new PrintSettingView();
                // Reprinting goes ahead only when the settings dialog returns true; cancelling
                // leaves viewModel.PrintSetting unchanged.
                if (view.ShowDialog() == true)
                {
                    viewModel.PrintSetting = view.PrintSetting;
                    // The selection is copied to a list on the UI thread before it is handed to
                    // the background print.
                    var datas = this.listView.SelectedItems.Cast<PrintManagerModel>().ToList();
                    viewModel.WaitMessage = "正在打印中...";
                    ThreadProxy.Execute(() =>
                    {
                        viewModel.Print(datas);
                    }, new Action<ThreadProxyCallbackResult>((result) =>
                    {
                        // Runs after Print finishes or throws: it releases the close guard, sets
                        // the done message even on failure, and re-applies tool state before any
                        // error is shown.
                        viewModel.IsWaiting = false;
                        viewModel.WaitMessage = "打印完成";
                        SelectedCategoryChanged();
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// 复制物流单号
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void CopyTrack_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSelect())
            {
                var list = this.listView.SelectedItems.Cast<PrintManagerModel>();
                // Same as Copy_Click, but copies each selected row's PrintNo instead of its
                // PackageId.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list.Select(s => s.PrintNo)));
            }
        }
    }
}
