/*
 * Shows the packages of one pickup order in a dialog, lets the user search them and mark some for
 * removal, and hands the removed packages back through GetRemovePackages. The nested ViewModel
 * works on a copy of the order's package list. Removing a package moves it from OrderNoList to
 * RemovePackages, and listView_Filter matches the list's string items against SearchText. Changing
 * SearchText makes the view model call back into the window to refresh the list, so window and
 * view model hold references to each other.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Choice.Entity;
using System.Windows.Documents;

namespace JSON.GTA.Choice.Views.CaiNiaoReceipt
{
    /// <summary>
    /// ReceiptDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ReceiptDetail : BaseWindow
    {
        /// <summary>
        /// 发货单详情视图模型
        /// </summary>
        private readonly ViewModel _viewModel;
        /// <summary>
        /// 初始化新 发货单详情对象
        /// </summary>
        /// <param name="OwnerShop">所属网店</param>
        /// <param name="receipt">发货单</param>
        public ReceiptDetail(OnlineShop OwnerShop, ChoicePickupOrder receipt)
        {
            this.InitializeComponent();
            // The view model is built before it becomes the DataContext, so notifications raised
            // inside its constructor have no subscribers; bindings read the values when
            // DataContext is assigned.
            base.DataContext = _viewModel = new ViewModel(this, OwnerShop, receipt);
            // Orders in PartialSuccess or None status hide the remove-selected button, while every
            // other status leaves it as declared; Hidden keeps the button's layout space.
            switch (receipt.Status)
            {
                case SubmitStatus.PartialSuccess:
                case SubmitStatus.None:
                    this.RemoveSelect.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }
           
        }
        /// <summary>
        /// 加载完毕后排序 订单ID把没有录入的放前面
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.listView.Items.SortDescriptions.Add(new SortDescription("IsSubmitted", ListSortDirection.Descending));
        }


        /// <summary>
        /// 刷新数据源
        /// </summary>
        protected void OnRefresh()
        {
            // SearchText's setter calls this after storing the new keyword, so the refreshed list
            // is filtered by the new text.
            this.listView.Refresh();
        }
        /// <summary>
        /// 取得被移除的包裹数组
        /// </summary>
        /// <returns></returns>
        public string[] GetRemovePackages()
        {
            // The caller gets a snapshot array in order of removal, so later changes to the view
            // model's collection do not alter it.
            return this._viewModel.RemovePackages.ToArray();
        }

        /// <summary>
        /// Remove处理程序
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件对象</param>
        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            // The package comes from the clicked Hyperlink's CommandParameter and is null when the
            // sender or parameter has another type; RemovePackage records it only if OrderNoList
            // actually contained it.
            string package = (sender as Hyperlink)?.CommandParameter as string;
            this._viewModel.RemovePackage(package);
        }

        /// <summary>
        /// OK处理程序
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件对象</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation is asked only when something was removed; with no removals the dialog
            // closes with true at once. An empty OrderNoList means every package was removed, so
            // the prompt adds a warning that this equals removing the whole pickup order. For
            // example, 3 of 3 removed shows the count 3 plus that warning, and 2 of 3 shows the
            // count alone. Declining leaves the dialog open.
            if (_viewModel.RemovePackages.Count == 0 || MessageBoxHelper.Confirm(string.Format("确定移除 {0} 个包裹{1}？", _viewModel.RemovePackages.Count, _viewModel.OrderNoList.Count == 0 ? "，<b>移除全部包裹相当于移除当前发货单</b>" : "")))
            {
                // Setting DialogResult closes a window shown with ShowDialog and becomes its
                // return value.
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Cancel处理程序
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件对象</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // RemovePackages keeps whatever was marked, so only this false result tells cancel
            // apart from OK.
            this.DialogResult = false;
        }


        /// <summary>
        /// 应用主条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // A blank or whitespace keyword shows every item.
            if (string.IsNullOrWhiteSpace(this._viewModel.SearchText))
            {
                e.Accepted = true;
            }
            else
            {
                // A non-string item is rejected, and a match is any case-insensitive substring
                // under the current culture; for example, keyword "b1" accepts "AB12".
                string format_paper = e.Item as string;
                e.Accepted = format_paper != null && format_paper.IndexOf(this._viewModel.SearchText, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }
        }
        /// <summary>
        /// 选中所有
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only an explicit true selects all; false and the
            // indeterminate null both clear the selection.
            if ((sender as CheckBox).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else {
                this.listView.UnselectAll();
            }
        }

        /// <summary>
        /// 移除选中的包裹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveSelect_Click(object sender, RoutedEventArgs e)
        {
            if (this.listView.CheckIsSelected()) {
                // The selected strings are copied into an array before any removal, because taking
                // items out of OrderNoList also changes the list's selection while the loop runs.
                string[] items = this.listView.GetSelectedItems<string>();
                if (MessageBoxHelper.Confirm($"确定移除选中 {items.Count()} 笔包裹？"))
                {
                    foreach (var item in items)
                    {
                        // Each package goes through RemovePackage, so one no longer in OrderNoList
                        // is not recorded twice.
                        this._viewModel.RemovePackage(item);
                    }
                }
            }
        }

        #region 发货单详情视图模型
        /// <summary>
        /// 发货单详情视图模型
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {

            /// <summary>
            /// 属性已变更事件句柄
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            /// <summary>
            /// 属性已变更事件
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }
            /// <summary>
            /// 触发属性变更通知
            /// </summary>
            /// <param name="propertyName">属性名</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private ObservableCollection<string> _orderNoList;
            /// <summary>
            /// 取得订单ID集合
            /// </summary>
            public ObservableCollection<string> OrderNoList
            {
                get
                {
                    return this._orderNoList;
                }
                set
                {
                    // This notifies only when a different collection instance is assigned; adding
                    // or removing items is reported by the ObservableCollection itself.
                    if (this._orderNoList != value)
                    {
                        this._orderNoList = value;
                        this.OnPropertyChanged("OrderNoList");
                    }
                }
            }

            /// <summary>
            /// 被移除的包裹集合
            /// </summary>
            public ObservableCollection<string> RemovePackages { get; }




            /// <summary>
            /// 要移除的包裹
            /// </summary>
            /// <param name="package">包裹</param>
            internal void RemovePackage(string package)
            {
                // A package moves to RemovePackages only when Remove finds and deletes it, so
                // unknown or already removed packages change neither collection; removing "A"
                // twice records "A" once.
                if (this.OrderNoList.Remove(package))
                {
                    this.RemovePackages.Add(package);
                }
            }

            /// <summary>
            /// 所属网店
            /// </summary>
            private OnlineShop _ownerShop;
            /// <summary>
            /// 取得或设置所属网店
            /// </summary>
            public OnlineShop OwnerShop
            {
                get { return this._ownerShop; }
                set
                {
                    if (this._ownerShop != value)
                    {
                        this._ownerShop = value;
                        this.OnPropertyChanged("OwnerShop");
                    }
                }
            }
            /// <summary>
            /// 所属视图对象
            /// </summary>
            public ReceiptDetail Owner { get; }

            /// <summary>
            /// 提交状态
            /// </summary>
            private SubmitStatus _status;
            /// <summary>
            /// 取得或设置提交状态
            /// </summary>
            public SubmitStatus Status
            {
                get { return this._status; }
                set
                {
                    if (this._status != value)
                    {
                        this._status = value;
                        this.OnPropertyChanged("Status");
                    }
                }
            }


            /// <summary>
            /// 搜索关键字
            /// </summary>
            private string _searchText;
            /// <summary>
            /// 取得或设置搜索关键字
            /// </summary>
            public string SearchText
            {
                get { return this._searchText; }
                set
                {
                    if (this._searchText != value)
                    {
                        // The field is stored before the refresh, so the filter reads the new
                        // keyword; Owner is set in the constructor, before any binding can assign
                        // SearchText.
                        this._searchText = value;
                        this.OnPropertyChanged("SearchText");
                        this.Owner.OnRefresh();
                    }
                }
            }
            /// <summary>
            /// 初始化 发货单详情对象
            /// </summary>
            /// <param name="owner">所属视图</param>
            /// <param name="ownerShop">所属网店</param>
            /// <param name="receipt">发货单</param>
            public ViewModel(ReceiptDetail owner, OnlineShop ownerShop, ChoicePickupOrder receipt)
            {
                this.RemovePackages = new ObservableCollection<string>();
                this.Owner = owner;
                this.OwnerShop = ownerShop;
                 this.Status = receipt.Status;
                // A copy of the pickup order's collection is used, so removals do not
                // change receipt.OrderNoList; the caller applies GetRemovePackages on OK.
                this.OrderNoList = new ObservableCollection<string>(receipt.OrderNoList);
            }
        }
        #endregion
    }
}
