/*
 * Window for listing and refreshing ChoicePickupOrder records through ReceiptRecordBLL. The nested
 * ViewModel pages the list: it loads on construction, on Search_Click and whenever PageIndex or
 * PageSize changes. Each load passes page, size and Filter to ThreadProxy.Execute, and
 * CallbackMethod replaces Datas with the result. Synchronization and type updates send orders to
 * QueryPickupOrder. That method re-queries each order, writes it back with Update and swaps the
 * refreshed object into Datas by LocalId. Several handlers open ReceiptRecordDetail for the
 * clicked row.
 */
using JSON.GTA.API.Contract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// 揽收单管理
    /// </summary>
    public partial class ReceiptRecordManage : JSON.GTA.ControlLibrary.BaseWindow
    {
        private ViewModel viewModel;
        /// <summary>
        /// 当前选择的订单业务类
        /// </summary>
        private OrderBLL Order;

        public ReceiptRecordManage(OrderBLL order)
        {
            this.InitializeComponent();
            this.DataContext = viewModel = new ViewModel();

            // Only its Shops are used here, as the item source of the shop selector.
            this.Order = order;

            this._shops.ItemsSource = order.Shops;
        }
        /// <summary>
        /// 同步揽收单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Synchronization_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reads the current selection as ChoicePickupOrder items. When
            // IsEmptyAndGreaterThanZero does not hold, the user is asked to select orders instead.
            var choicePickupOrders = this.listView.GetSelectedItems<ChoicePickupOrder>();
            if (choicePickupOrders.IsEmptyAndGreaterThanZero())
            {
                // The progress indicator is shown before the work starts and cleared in the
                // callback whatever the outcome; only errors produce a message.
                IsShowProgressBar = true;
                ProgressMessage = "正在同步揽收单....";
                
                // The list returned by QueryPickupOrder is not read here. Visible rows are
                // refreshed inside QueryPickupOrder itself through InsertOrReplaceForThread.
                Utilities.ThreadProxy.Execute<ChoicePickupOrder[], List<ChoicePickupOrder>>(viewModel.QueryPickupOrder, choicePickupOrders, result =>
                {
                    IsShowProgressBar = false;
                    ProgressMessage = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要同步的揽收单");
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Search_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reloads with the current PageIndex, PageSize and Filter; PageIndex is not reset for
            // a new filter.
            viewModel.Loads();
        }
        /// <summary>
        /// 双击打开揽收单详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The row's DataContext is the bound ChoicePickupOrder, which is passed to the modal
            // detail window.
            new Views.CaiNiaoReceipt.ReceiptRecordDetail((sender as System.Windows.Controls.ListViewItem).DataContext as ChoicePickupOrder).ShowDialog();
        }
        /// <summary>
        /// 全选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only an explicit true selects all; false or
            // indeterminate unselects everything.
            if ((sender as System.Windows.Controls.CheckBox).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
                
            }
        }

        private void MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 复制揽收单号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyPickupOrderNumber_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if(this.listView.SelectedItems.Count > 0)
            {
                List<string> pickupOrderNumbers = new List<string>();
                // Selected rows with a blank PickupOrderNumber are skipped, so the clipboard may
                // hold fewer lines than rows selected.
                foreach (ChoicePickupOrder item in this.listView.SelectedItems)
                {
                    if (!string.IsNullOrWhiteSpace(item.PickupOrderNumber))
                    {
                        pickupOrderNumbers.Add(item.PickupOrderNumber);
                    }
                }
                // Numbers are joined one per line; a single number gets no separator.
                Utilities.ClipboardUtility.SetText(string.Join(Environment.NewLine,pickupOrderNumbers));
                MessageBoxHelper.ShowMessage("复制成功");
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要复制的揽收单");
            }
        }
        /// <summary>
        /// 打开详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Detail_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            new Views.CaiNiaoReceipt.ReceiptRecordDetail((sender as System.Windows.Documents.Hyperlink).DataContext as ChoicePickupOrder).ShowDialog();
        }
        /// <summary>
        /// 修改揽收单类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Update_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Acts on the single order behind the clicked hyperlink, not on the list selection.
            var choicePickupOrder = (sender as System.Windows.Documents.Hyperlink).DataContext as ChoicePickupOrder;
            // Only a dialog result of true triggers the refresh; cancelling leaves the row as it
            // is.
            if (new BatchSelectPickupType(choicePickupOrder).ShowDialog() == true)
            {
                IsShowProgressBar = true;
                ProgressMessage = "正在同步揽收单....";

                // The single order is wrapped in a one-element array so it takes the same
                // QueryPickupOrder path as batch synchronization.
                Utilities.ThreadProxy.Execute<ChoicePickupOrder[], List<ChoicePickupOrder>>(viewModel.QueryPickupOrder, new ChoicePickupOrder[] { choicePickupOrder }, result =>
                {
                    IsShowProgressBar = false;
                    ProgressMessage = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }
        }

        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            new Views.CaiNiaoReceipt.ReceiptRecordDetail((sender as System.Windows.Documents.Hyperlink).DataContext as ChoicePickupOrder).ShowDialog();
        }

        /// <summary>
        /// Binding source for the window: paging state, filter, wait indicator and the current page
        /// of orders.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            #region Property
            #region 属性 - IsWaiting
            /// <summary>
            /// 属性 - IsWaiting
            /// </summary>
            [NonSerialized()]
            PropertyChangedEventHandler _propertyChanged;
            /// <summary>
            /// 属性 - IsWaiting
            /// </summary>
            bool _isWaiting;
            /// <summary>
            /// 属性 - IsWaiting
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                    }
                }
            }
            /// <summary>
            /// Subscribers are stored in _propertyChanged, which NonSerialized keeps out of
            /// serialization.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // The local copy guards against a handler being removed between the null check and
                // the call.
                PropertyChangedEventHandler handler = _propertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion

            #region 属性 - WaitMessage
            /// <summary>
            /// 属性 - WaitMessage
            /// </summary>
            string _waitMessage;
            /// <summary>
            /// 属性 - WaitMessage
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }
            #endregion

            #region 属性 - PageSizes
            /// <summary>
            /// 属性 - PageSizes
            /// </summary>
            int[] _pageSizes = new int[] { 20, 50, 100 };

            /// <summary>
            /// Choices for PageSize; the default _pageSize of 20 is the first entry.
            /// </summary>
            public int[] PageSizes
            {
                get { return _pageSizes; }
                set
                {
                    if (_pageSizes != value)
                    {
                        _pageSizes = value;
                        OnPropertyChanged("PageSizes");
                    }
                }
            }

            #endregion

            #region 属性 - PageIndex
            /// <summary>
            /// 属性 - PageIndex
            /// </summary>
            int _pageIndex = 1;
            /// <summary>
            /// 属性 - PageIndex
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public int PageIndex
            {
                get { return _pageIndex; }
                set
                {
                    // Page numbers start at 1. Only an actual change triggers a new query, so
                    // assigning the same value does not reload.
                    if (_pageIndex != value)
                    {
                        _pageIndex = value;
                        OnPropertyChanged("PageIndex");
                        Loads();
                    }
                }
            }
            #endregion

            #region 属性 - PageSize
            /// <summary>
            /// 属性 - PageSize
            /// </summary>
            int _pageSize = 20;
            /// <summary>
            /// 属性 - PageSize
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public int PageSize
            {
                get { return _pageSize; }
                set
                {
                    // A changed page size reloads at once with PageIndex unchanged; for example,
                    // page 3 at size 20 becomes page 3 at size 50.
                    if (_pageSize != value)
                    {
                        _pageSize = value;
                        OnPropertyChanged("PageSize");
                        Loads();
                    }
                }
            }
            #endregion

            #region 属性 - PageCount
            /// <summary>
            /// Set only from the query result in CallbackMethod.
            /// </summary>
            private int _pageCount;
            /// <summary>
            /// 属性 - PageCount
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public int PageCount
            {
                get { return _pageCount; }
                set
                {
                    if (_pageCount != value)
                    {
                        _pageCount = value;
                        OnPropertyChanged("PageCount");
                    }
                }
            }
            #endregion

            #region 属性 - Filter
            /// <summary>
            /// Starts as a new PickupOrderFilter, so the first load uses its default criteria; the
            /// same instance is passed to each query.
            /// </summary>
            private PickupOrderFilter _filter = new PickupOrderFilter();
            /// <summary>
            /// 属性 - Filter
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public PickupOrderFilter Filter
            {
                get { return _filter; }
                set
                {
                    if (_filter != value)
                    {
                        _filter = value;
                        OnPropertyChanged("Filter");
                    }
                }
            }
            #endregion

            #region 属性 - Datas
            /// <summary>
            /// Null until the first load completes. Each load replaces the whole collection, while
            /// synchronization replaces single items in place.
            /// </summary>
            private ObservableCollection<ChoicePickupOrder> _datas;
            /// <summary>
            /// 属性 - Datas
            /// </summary>
            /// <value></value>
            /// <returns></returns>
            public ObservableCollection<ChoicePickupOrder> Datas
            {
                get { return _datas; }
                set
                {
                    if (_datas != value)
                    {
                        _datas = value;
                        OnPropertyChanged("Datas");
                    }
                }
            }
            #endregion


            #endregion

            /// <summary>
            /// Created once per ViewModel and used for paged queries, re-queries and updates.
            /// </summary>
            private ReceiptRecordBLL receiptRecordBLL;

            public ViewModel()
            {
                receiptRecordBLL = ReceiptRecordBLL.CreateInstance();


                // Starts loading page 1 at size 20 as soon as the ViewModel is constructed.
                Loads();
            }

            /// <summary>
            /// Orders are handled one at a time in array order. An exception from a BLL call ends
            /// the loop, and later orders are not processed.
            /// </summary>
            public List<ChoicePickupOrder> QueryPickupOrder(ChoicePickupOrder[] choicePickupOrders)
            {
                List<ChoicePickupOrder> results = new List<ChoicePickupOrder>();
                foreach (var itemOrder in choicePickupOrders)
                {
                    // AcceptAndDirectMail orders are refreshed with QueryPickupOrder, which yields
                    // a whole order object. Other types use AscpPoQuerysSelfdelivery, which yields
                    // only pickup data.
                    if(itemOrder.PickupData.PickupType == ChoicePickupType.AcceptAndDirectMail)
                    {
                        //揽收并邮寄揽收单
                        var queryPickupOrder = receiptRecordBLL.QueryPickupOrder(itemOrder.OwnerShop, itemOrder.PickupOrderNumber);
                        if(queryPickupOrder != null)
                        {
                            // These local fields are copied from the existing order onto the
                            // queried one before saving; LocalId in particular is what
                            // InsertOrReplaceForThread matches on.
                            queryPickupOrder.OwnerShop = itemOrder.OwnerShop;
                            queryPickupOrder.CreateTime = itemOrder.CreateTime;
                            queryPickupOrder.LocalId = itemOrder.LocalId;
                            //更新揽收单信息
                            if (receiptRecordBLL.Update(queryPickupOrder))
                            {
                                // The row is replaced only if Update reports success; a null query
                                // result or failed update leaves the row unchanged.
                                InsertOrReplaceForThread(this.Datas,queryPickupOrder);
                            }
                        }
                    }
                    else
                    {
                        //揽收并揽收单
                        var queryPickupOrder = receiptRecordBLL.AscpPoQuerysSelfdelivery(itemOrder.OwnerShop, itemOrder.PickupOrderNumber);
                        if (queryPickupOrder != null)
                        {
                            // Here the existing order object is kept and only its PickupData is
                            // replaced, so its local fields stay as they were.
                            itemOrder.PickupData = queryPickupOrder;
                            if (receiptRecordBLL.Update(itemOrder))
                            {
                                InsertOrReplaceForThread(this.Datas, itemOrder);
                            }
                        }
                    }
                }
                return results;
            }

            /// <summary>
            /// Only replaces: if no item has the same LocalId, the collection is left unchanged.
            /// Example: with items whose LocalId is 1, 2 and 3, an item with LocalId 2 replaces
            /// index 1.
            /// </summary>
            public static void InsertOrReplaceForThread(ObservableCollection<ChoicePickupOrder> items, ChoicePickupOrder item)
            {
                // WPF collection views require changes on the UI thread. Calls from other threads
                // therefore re-enter this method synchronously through the dispatcher.
                if (System.Windows.Application.Current.IsUIThread())
                {
                    int index = items.IndexOf((i) => { return i.LocalId == item.LocalId;});
                    if(index != -1)
                    {
                        // Assigning by index raises a Replace notification, so the bound row
                        // updates without reloading the page.
                        items[index] = item;
                    }
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action<ObservableCollection<ChoicePickupOrder>, ChoicePickupOrder>(InsertOrReplaceForThread), items, item);
                }
            }

            public void Loads()
            {
                IsWaiting = true;
                WaitMessage = "正在加载数据.....";

                // PageIndex, PageSize and Filter are read now and passed to load, which forwards
                // them to ReceiptRecordBLL.Query. CallbackMethod receives the result.
                Utilities.ThreadProxy.Execute<int, int, PickupOrderFilter, ListResult<ChoicePickupOrder>>(load, PageIndex, PageSize, Filter, CallbackMethod);
            }

            private void CallbackMethod(ThreadProxyCallbackResult result)
            {
                // The wait state is cleared before the error check, so the indicator is turned off
                // after a failed load too.
                IsWaiting = false;
                WaitMessage = "";
                // On error the previous Datas and PageCount remain.
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                ListResult<ChoicePickupOrder> listResult = result.Result as ListResult<ChoicePickupOrder>;
                PageCount = listResult.PageCount;
                // A new collection is assigned instead of refilling the old one, so bindings see a
                // single Datas change.
                Datas = new ObservableCollection<ChoicePickupOrder>(listResult.Items);
            }


            ListResult<ChoicePickupOrder> load(int pageIndex, int pageSize, PickupOrderFilter receiptFilter)
            {
                return receiptRecordBLL.Query(pageIndex, pageSize, receiptFilter);
            }
        }
    }
}
