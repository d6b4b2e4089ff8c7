/*
 * Runs the order management page: it binds an OrderBLL instance as its DataContext, starts that
 * instance's initialization the first time the page loads, and then routes toolbar, search, sort,
 * mark, confirm, print and delete actions to it. Actions that call the BLL set IsWaiting and
 * WaitMessage first, hand the work to ThreadProxy.Execute, and clear those flags in a callback
 * that also shows any error. Category changes from the BLL enable or disable left toolbar buttons,
 * and global key hook events for this tab are turned into mark operations. Page state such as
 * OrderSortIsAsc, IsAdd and hasLoadData carries values between handlers, so the order of the steps
 * inside each handler matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using JSON.GTA.Ali;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Controls;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ComponentModel;
using JSON.GTA.Controls;
using JSON.GTA.PMS;
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Views;
using JSON.GTA.CaptureData;
using JSON.GTA.Utilities;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.Logistics;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;


namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// MsOrderManager.xaml 的交互逻辑
    /// </summary>
    public partial class MsOrderManager : Page
    {
        /// <summary>
        /// The single BLL instance that every handler works through; it is also the page's
        /// DataContext, so bindings and code-behind share the same state.
        /// </summary>
        private readonly OrderBLL _orderBLL;

        /// <summary>
        /// 构造
        /// </summary>
        public MsOrderManager()
        {
            InitializeComponent();
            // The field and the DataContext are assigned the same instance, so values that
            // handlers change (IsWaiting, SearchValue, SelectedCategory) are the ones the XAML
            // bindings display.
            DataContext = this._orderBLL = OrderBLL.CreateInstance();
            // Gives the BLL a way to ask the UI for image choices; the delegate returns true only
            // when the dialog result is true, so a dialog result of null or false both give false.
            this._orderBLL.SelectWarehouseProductImage
                = OnSelectWarehouseProductImage;
            // setOrderStateShowType flips the current SelectShowStateType, so the layout shown at
            // start is the opposite of the value the BLL holds before this call.
            setOrderStateShowType();
            this._orderBLL.SelectedCategoryChanged += new EventHandler<ChangedEventArgs<OrderCategoryInfo>>(_msOrderBLL_SelectedCategoryChanged);
            // Called once directly because the event handler only fires on later changes; this
            // makes toolbar enablement match a category that is already selected.
            this.SelectedCategoryChanged();
            this._orderBLL.LoadingDataFinish += new EventHandler(_msOrderBLL_LoadingDataFinish);
            // The key hook is global, so Current_KeyHookSpecialEvent filters on the tab before it
            // acts.
            KeyHookBLL.Current.KeyHookSpecialEvent += new KeyHookBLL.KeyHookEventHandler(Current_KeyHookSpecialEvent);
            // Loaded can be raised more than once for a page, for example after navigating away
            // and back, so the handler uses hasLoadData to initialize only once.
            this.Loaded += MsOrderManager_Loaded;
        }

        /// <summary>
        /// Returns true only when the SelectWarehouseProductImages dialog result is exactly true.
        /// </summary>
        public bool OnSelectWarehouseProductImage(ChoiceOrderProduct[] choiceOrders) {
            return new SelectWarehouseProductImages(choiceOrders).ShowDialog()==true;
        }

        #region 键盘监听事件
        /// <summary>
        /// Only hook events for the MsOrderManager tab whose sender is a MarkItem are handled. A
        /// Mark item applies its Value through the MemberMark overload of OnMark. Any other item
        /// type goes through the click overload as a non-exception mark with MarkType.Other.
        /// </summary>
        private void Current_KeyHookSpecialEvent(GTAKeyHookNode sender, System.Windows.Input.KeyEventArgs e)
        {
            if (sender.GTATab == GTAWindowTab.MsOrderManager)
            {
                var markItem = sender.Sender as MarkItem;
                if (markItem != null) {
                    if (markItem.Type == MarkItemType.Mark) { 
                        OnMark(markItem.Value);
                    } else { 
                        // The click overload reads its MarkItem from FrameworkElement.Tag, so the
                        // key hook item is wrapped in a throwaway element to reuse that path.
                        var fParam = new FrameworkElement();
                        fParam.Tag = markItem;
                        OnMark(fParam,
                            false,
                            MarkType.Other);
                    }
                }
            }
        }
        #endregion

        #region 获取待处理订单数
        /// <summary>
        /// Shows the pending-order hint at most once per calendar day. The setting holds the last
        /// day shown as yyyy-MM-dd. When it equals today nothing is counted; otherwise the count is
        /// taken, the hint is shown if the count is positive, and today is stored.
        /// </summary>
        private void _msOrderBLL_LoadingDataFinish(object sender, EventArgs e)
        {
            // Collapse first so the hint stays hidden unless this load finds matching orders.
            _hint.MaxHeight = 0;
            var date = SettingBLL.CreateInstance().GetSetting(SettingKeys.ChoiceOrderHintTime);
            if (String.IsNullOrWhiteSpace(date) || date != DateTime.Now.ToString("yyyy-MM-dd"))
            {
                // This counts TALVONIAProcessing or Paid orders created in the last 24 hours, not
                // since midnight. A load at 10:00 counts orders from 10:00 the previous day
                // onward.
                int count = _orderBLL.Datas.Where(o => o.OnlineState == OrderOnlineState.TALVONIAProcessing || o.OnlineState == OrderOnlineState.Paid).Where(u => u.GmtCreate >= DateTime.Now.AddDays(-1)).Count();
                // A MaxHeight of 30 reveals the hint bar; CloseProductReset_Click sets it back to
                // 0.
                if (count > 0)
                {

                    _hint.MaxHeight = 30;
                    _count.Text = count.ToString();
                }
                // Today's date is saved even when the count is zero, so a load with no matching
                // orders still suppresses the hint for the rest of the day.
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.ChoiceOrderHintTime, DateTime.Now.ToString("yyyy-MM-dd"));
            }

        }

        /// <summary>
        /// Set once initialization has been scheduled, so later Loaded events skip it.
        /// </summary>
        bool hasLoadData;
        void MsOrderManager_Loaded(object sender, RoutedEventArgs e)
        {
            if (!hasLoadData)
            {
                // BeginInitialize runs as the work item and EndInitialize runs in the callback on
                // both the error and the success path, so the BLL always leaves its initializing
                // state; on error the message uses the current WaitMessage and the error.
                ThreadProxy.Execute(new Action(() =>
                {
                    this._orderBLL.BeginInitialize();
                }), result =>
                {
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowDialogMessage(string.Format("初始化{0}失败,失败原因:{1}", this._orderBLL.WaitMessage, result.Error), null);
                        this._orderBLL.EndInitialize();
                    }
                    else
                    {
                        this._orderBLL.EndInitialize();
                    }
                });
                // Set right after scheduling rather than on completion, so a second Loaded during
                // a slow initialization does not start another one.
                hasLoadData = true;
            }
        }
        #endregion

        #region CategoryChanged

        private void SelectedCategoryChanged()
        {
            // The BLL may raise SelectedCategoryChanged off the UI thread; in that case the method
            // re-enters itself through Dispatcher.Invoke, which waits for the UI thread to finish
            // it.
            if (Application.Current.IsUIThread())
            {
                // With no selected category nothing is refreshed and the toolbar buttons keep
                // their current state.
                if (_orderBLL.SelectedCategory != null)
                {
                    this.RefreshCollection();

                    foreach (ToolButton item in leftTools.Tools)
                    { 

                        // A button's Tag lists the categories it applies to, and the match is a
                        // substring test on its string form. For example, Tag "Pending,Shipped"
                        // with category "Shipped" enables the button. A button with a null Tag is
                        // enabled for every category.
                        if (item.Tag == null || item.Tag.ToString().IndexOf(_orderBLL.SelectedCategory.CategoryName.ToString()) != -1)
                        {

                            item.IsEnabled = true;
                        }
                        else
                        {

                            item.IsEnabled = false;
                        }
                    }
                    // The toolbar is refreshed after all IsEnabled values have changed so it
                    // redraws with the new states.
                    leftTools.RefreshItems();



                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(this.SelectedCategoryChanged));
            }
        }

        void _msOrderBLL_SelectedCategoryChanged(object sender, ChangedEventArgs<OrderCategoryInfo> e)
        {
            this.SelectedCategoryChanged();
        }

        #endregion CategoryChanged

        #region CheckSelectedOrder

        /// <summary>
        /// Every action that needs a selection calls this first; when nothing is selected it shows
        /// the NotSelectedToOrder message and the caller does nothing.
        /// </summary>
        private bool CheckIsSelectOrders()
        {
            if (this.listView.IsSelected)
            {
                return true;
            }
            MessageBoxHelper.ShowMessage(Lang.NotSelectedToOrder);
            return false;
        }

        private ChoiceOrder[] GetSelectedItems()
        {
            return listView.SelectedItems;
        }
        #endregion CheckSelectedOrder

        #region RefreshList

        /// <summary>
        /// The list view is refreshed only once the page is initialized, because this can run from
        /// the constructor; ReCount runs in either case.
        /// </summary>
        private void RefreshCollection()
        {
            if (this.IsInitialized)
            {
                this.listView.Refresh();
            }
            this._orderBLL.ReCount();
        }

        #endregion

        #region Events
        private void listView_ColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            // Clicking a column header clears the left sort combo. Its SelectionChanged handler
            // then calls OrderSort with index -1, which matches no branch, so the column's own
            // sort is left in place.
            cmbSelectProducsType.SelectedIndex = -1;
        }
        /// <summary>
        /// Each item's visibility is decided by the BLL filter.
        /// </summary>
        private void listView_Filter(object sender, FilterEventArgs e)
        {
            e.Accepted = this._orderBLL.Filter(e.Item);
        }

        private void DownloadForAll_Click(object sender, RoutedEventArgs e)
        {
            this._orderBLL.DownloadShopOrder();
        }
        private void CreateReceipt_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelectOrders())
            {
                new ReceiptCreate(this.GetSelectedItems(), this._orderBLL, false).ShowDialog();
            }
        }
        private void ReceiptRecord_Click(object sender, RoutedEventArgs e)
        {
            new ReceiptRecordManage(this._orderBLL).ShowDialog();
        }

        private void Search_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Search();
        }
        private void Search_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                this.Search();
            }
        }
        /// <summary>
        /// Typing does not search; only clearing the box does, so emptying the keyword restores the
        /// results without pressing Enter.
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(((TextBox)sender).Text))
            {
                this.Search();
            }
        }

        /// <summary>
        /// Search returns a nullable result that is compared with true, so false and null both
        /// leave the counts and the list unchanged.
        /// </summary>
        private void Search()
        {
            var result = this._orderBLL.SearchValue.Search();
            if (result == true)
            {
                this._orderBLL.ReCount();

                var isQueryOrderid = this._orderBLL.SearchValue.SelectedOption is OrderSearchBLL.OrderIdSearchOption;
                if (isQueryOrderid)
                {
                    var selectedOption_orderid = (_orderBLL.SearchValue.SelectedOption as OrderSearchBLL.OrderIdSearchOption);
                }

                this.RefreshCollection();

            }

        }
        private void SearchForScanAndInput_Click(object sender, RoutedEventArgs e)
        {
            string tag = string.Empty;
            // Scanner input is normalized to a comma-separated keyword. "\r\n" is replaced before
            // the single characters so a Windows line break becomes one comma: "A1\r\nB2 C3"
            // becomes "A1,B2,C3". This only sets Keyword; the search runs from the other triggers.
            if (InputDialog.ShowInputDialog("扫描枪输入(将换行、空格、跳格自动替换成逗号)", true, ref tag))
            {
                _orderBLL.SearchValue.Keyword = tag.Replace("\r\n", ",").Replace('\r', ',').Replace('\n', ',').Replace('\t', ',').Replace(' ', ',');
            }
        }
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            this.Search();
        }
        private void ClearSearch_Click(object sender, RoutedEventArgs e)
        {
            // Resets the search value and unselects every filter item on every
            // MultiFonctionGridViewColumn, then refreshes so the list shows the unfiltered data.
            this._orderBLL.SearchValue.Reset();
            foreach (var item in this.listView.gridView.Columns)
            {
                if (item is MultiFonctionGridViewColumn column)
                {
                    if (column.FilterItems != null)
                    {
                        foreach (var itemColumn in column.FilterItems)
                        {

                            if (itemColumn.IsSelected)
                            {
                                itemColumn.IsSelected = false;
                            }
                        }
                    }
                }
            }
            this.RefreshCollection();
        }



        private void SearchProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Search();
        }
        #endregion

        #region 左侧搜索
        /// <summary>
        /// Combo index 0 sorts by product, 1 by SKU and 2 by time; any other index does nothing.
        /// OrderSortIsAsc == false selects ascending and true selects descending. Because the flag
        /// starts true, choosing an entry before the order icon is clicked sorts descending.
        /// </summary>
        private void OrderSort(System.Windows.Controls.ComboBox cmb)
        {
            if (cmb.SelectedIndex == 0)
            {
                if (OrderSortIsAsc == false)
                {
                    this.ProSort(ListSortDirection.Ascending);
                }
                else
                {
                    this.ProSort(ListSortDirection.Descending);
                }
            }
            else if (cmb.SelectedIndex == 1)
            {
                if (OrderSortIsAsc == false)
                {
                    this.SkuSort(ListSortDirection.Ascending);
                }
                else
                {
                    this.SkuSort(ListSortDirection.Descending);
                }
            }
            else if (cmb.SelectedIndex == 2)
            {
                if (OrderSortIsAsc == false)
                {
                    this.TimeSort(ListSortDirection.Ascending);
                }
                else
                {
                    this.TimeSort(ListSortDirection.Descending);
                }
            }
        }



        /// <summary>
        /// Sku排序
        /// </summary>
        /// <param name="sortDirection"></param>
        private void SkuSort(ListSortDirection sortDirection)
        {
            // Column sort indicators are cleared here before the empty check, so they are reset
            // even when the list is empty.
            ClearColumnsSort();
            var skufal = this.listView.ItemsSource?.Cast<ChoiceOrder>().ToList();
            if (skufal != null && skufal.Any())
            {
                skufal.OrderBy(o => o.OrderProductQuantity);
                listView.listView.Items.SortDescriptions.Clear();
                // "Stick" is always sorted descending first so stuck orders stay on top in either
                // direction. StoreCodes, OrderProductQuantity and OrderBeginDate then break ties
                // in the chosen direction.
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("Stick", ListSortDirection.Descending));
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("StoreCodes", sortDirection));
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("OrderProductQuantity", sortDirection));
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("OrderBeginDate", sortDirection));
            }

        }

        /// <summary>
        /// 产品ID排序
        /// </summary>
        /// <param name="sortDirection"></param>
        private void ProSort(ListSortDirection sortDirection)
        {
            var sku = this.listView.ItemsSource?.Cast<ChoiceOrder>().ToList();
            if (sku != null && sku.Any())
            {
                ClearColumnsSort();
                sku.OrderBy(o => o.OrderProductQuantity);
                listView.listView.Items.SortDescriptions.Clear();
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("Stick", ListSortDirection.Descending));
                // The sort uses property paths through FirstOrderProduct, so each order sorts by
                // its first product's ID and SKU text.
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("FirstOrderProduct.ProductId", sortDirection));
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("FirstOrderProduct.SkuDisplayText", sortDirection));
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("OrderProductQuantity", sortDirection));
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("OrderBeginDate", sortDirection));
            }
        }
        /// <summary>
        /// 时间排序
        /// </summary>
        /// <param name="sortDirection"></param>
        private void TimeSort(ListSortDirection sortDirection)
        {
            var time = this.listView.ItemsSource?.Cast<ChoiceOrder>().ToList();
            if (time != null && time.Any())
            {
                ClearColumnsSort();
                time.OrderBy(o => o.OrderProductQuantity);
                listView.listView.Items.SortDescriptions.Clear();
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("Stick", ListSortDirection.Descending));
                // The time sort keeps stuck orders first and then orders only by OrderBeginDate.
                this.listView.listView.Items.SortDescriptions.Add(new SortDescription("OrderBeginDate", sortDirection));
            }
        }

        /// <summary>
        /// 手动选择排序事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmd = (System.Windows.Controls.ComboBox)sender;
            this.OrderSort(cmd);
        }

        /// <summary>
        /// 清除排序至初始状态
        /// </summary>
        private void ClearColumnsSort()
        {

            // Sets SortDirection to null on every MultiFonctionGridViewColumn so no header shows a
            // sort arrow while the combo's sort descriptions are active.
            if (this.listView.gridView != null && this.listView.gridView.Columns != null)
            {
                foreach (var item in this.listView.gridView.Columns)
                {
                    if (item is MultiFonctionGridViewColumn column)
                    {
                        column.SortDirection = null;
                    }
                }
            }
        }

        private void cmbSelectProducsType_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var msGoneList = cmbSelectProducsType;
            // Flips the direction flag and the icon together before re-sorting. When the flag
            // becomes false the Asc icon is shown and OrderSort sorts ascending; when it becomes
            // true the Desc icon is shown and it sorts descending.
            if (OrderSortIsAsc == true)
            {
                OrderSortIsAsc = false;
                timeAsc.Source = (System.Windows.Media.ImageSource)this.FindResource("Images_Other_Asc");
            }
            else
            {
                OrderSortIsAsc = true;
                timeAsc.Source = (System.Windows.Media.ImageSource)this.FindResource("Images_Other_Desc");
            }
            this.OrderSort(msGoneList);
        }

        #endregion

        #region RefreshListOrder
        /// <summary>
        /// Read by OrderSort, where false means ascending; it changes only in
        /// cmbSelectProducsType_MouseLeftButtonUp.
        /// </summary>
        public bool OrderSortIsAsc = true;
        #endregion

        private void ShowOrderState_Click(object sender, MouseButtonEventArgs e)
        {
            // The value saved is the state before the flip that setOrderStateShowType performs
            // next, not the one the page switches to.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.CHOICE_ORDERSHOW_STATETYPE, this._orderBLL.SelectShowStateType.ToString());
            setOrderStateShowType();
        }

        private void setOrderStateShowType()
        {
            // Switching from XMLOrder to WMSOrder narrows the state column to 54, disables the
            // splitter and shows categoryListView2. Any other current value switches to XMLOrder
            // with a width of 200, the splitter enabled and categoryListView shown.
            if (this._orderBLL.SelectShowStateType == ShowStateType.XMLOrder)
            {
                this._orderBLL.SelectShowStateType = ShowStateType.WMSOrder;
                this.colState.Width = new System.Windows.GridLength(54);
                this.spli.IsEnabled = false;
                this.categoryListView2.Visibility = Visibility.Visible;
                this.categoryListView.Visibility = Visibility.Collapsed;
                imgShow.Source = (System.Windows.Media.ImageSource)this.FindResource("Images_Other_Right1");
            }
            else
            {
                this._orderBLL.SelectShowStateType = ShowStateType.XMLOrder;
                this.colState.Width = new System.Windows.GridLength(200);
                this.spli.IsEnabled = true;
                this.categoryListView2.Visibility = Visibility.Collapsed;
                this.categoryListView.Visibility = Visibility.Visible;
                imgShow.Source = (System.Windows.Media.ImageSource)this.FindResource("Images_Other_Left");
            }
        }

        private void MarkOrderForException_Click(object sender, RoutedEventArgs e)
        {
            // The exception menu passes isException true and MarkType.OrderException; the tag is
            // what lets UpdateMarksCallback show the follow-up prompt.
            OnMark(e.OriginalSource,
                true,
                MarkType.OrderException);
        }

        private void MarkOrderForNormal_Click(object sender, RoutedEventArgs e)
        {
            OnMark(e.OriginalSource,
                false,
                MarkType.Other);
        }

        /// <summary>
        /// Reset to false at the start of each click mark and set true in the worker only for
        /// ChildMark; UpdateMarksCallback reads it to decide whether to show the exception prompt.
        /// </summary>
        public bool IsAdd { get; set; }

        /// <summary>
        /// 标记
        /// </summary>
        /// <param name="originalSource"></param>
        /// <param name="isException"></param>
        /// <param name="markType"></param>
        private void OnMark(object originalSource, bool isException, MarkType markType)
        {
            // The source must be a FrameworkElement whose Tag is a MarkItem; both the menu clicks
            // and the key hook wrapper supply one.
            var fParam = originalSource as FrameworkElement;
            var markItem = fParam.Tag as MarkItem;
            IsAdd = false;
            // A SelectMark item opens the MarkView dialog for the given markType and needs no
            // selected orders; every other type acts on the selection.
            if (markItem.Type == MarkItemType.SelectMark)
            {
                var window = Window.GetWindow(this);
                MarkView.ShowDialog(window, markType);

            }
            else
            {
                if (CheckIsSelectOrders())
                {
                    _orderBLL.IsWaiting = true;
                    _orderBLL.WaitMessage = "正在更新标记信息...";
                    // The arguments are the selected orders, the mark item and the exception flag.
                    // markType travels as the callback tag. Each branch returns {operation result,
                    // orders} so the callback can reselect the orders at index 1.
                    ThreadProxy.Execute((ChoiceOrder[] _items, MarkItem _mark, bool _isException) =>
                    {
                        // A child mark adds its parent's MemberMark to the orders; remove marks
                        // also act on the parent's value.
                        if (_mark.Type == MarkItemType.ChildMark)
                        {
                            IsAdd = true;
                            return new object[]
                            {
                                _orderBLL.AddMark(_items, new List<MemberMark>() { _mark.Parent.Value }.ToArray()),
                                _items
                            };
                        }
                        else if (_mark.Type == MarkItemType.RemoveMark)
                        {
                            return new object[]
                            {
                            this._orderBLL.RemoveMark(_items, _mark.Parent.Value),
                            _items
                            };
                        }
                        else if (_mark.Type == MarkItemType.RemoveAllMark)
                        {
                            return new object[]
                            {
                            _orderBLL.RemoveAllMark(_items, _isException),
                            _items
                            };
                        }
                        // Mark item types not handled above return false with the orders, so the
                        // callback still restores the selection.
                        return new object[] { false, _items };
                    },
                    GetSelectedItems(),
                    markItem,
                    isException,
                    UpdateMarksCallback, markType);
                }
            }
        }

        /// <summary>
        /// The key hook path replaces marks through ModifyMark. It passes a null tag, so
        /// UpdateMarksCallback never shows the exception prompt for it.
        /// </summary>
        private void OnMark(MemberMark mark)
        {
            if (CheckIsSelectOrders())
            {
                _orderBLL.IsWaiting = true;
                _orderBLL.WaitMessage = "正在更新标记信息...";
                ThreadProxy.Execute((ChoiceOrder[] _items, MemberMark _mark) =>
                {
                    return new object[]
                    {
                        _orderBLL.ModifyMark(_items,_mark),
                        _items
                    };
                },
                GetSelectedItems(),
                mark,
                UpdateMarksCallback, null);
            }
        }

        /// <summary>
        /// Shared by both OnMark overloads. It clears IsWaiting, shows the error if the work
        /// failed, and otherwise may show the exception prompt and reselects the orders that were
        /// processed.
        /// </summary>
        private void UpdateMarksCallback(ThreadProxyCallbackResult result)
        {
            _orderBLL.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                //添加成功后
                if ((result.Tag as MarkType?).ToString().Equals("OrderException") && IsAdd == true)
                {
                    string ok = "确定";
                    string cancle = "取消";
                    MessageBoxHelper.ShowDialogWindow("提示", "标记成功，请到”异常订单“进行查看！", SettingKeys.SearchConditionsShowView.ToString(), new string[] { ok, cancle }, ok, cancle);
                }



                var results = result.Result as object[];
                // Index 1 of the worker's array holds the orders it was given; assigning them
                // keeps the same orders selected after the list updates.
                this.listView.SelectedItems = results[1] as ChoiceOrder[];
            }
        }
        #region Confirm

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelectOrders())
            {
                var choiceOrders = this.GetSelectedItems();
                // The confirmation text includes the number of selected orders, for example 3 for
                // three selected rows.
                if (MessageBoxHelper.Confirm(string.Format("共{0}笔订单，确认订单后将移入（打包发货）中且不能取消！", choiceOrders.Length)))
                {
                    _orderBLL.IsWaiting = true;
                    _orderBLL.WaitMessage = "正在确认订单，请稍后...";
                    // DefaultCallback clears IsWaiting and WaitMessage and shows any error;
                    // nothing else runs on success.
                    ThreadProxy.Execute(_orderBLL.Confirm, choiceOrders, this.DefaultCallback, null);
                }
            }
        }

        void DefaultCallback(ThreadProxyCallbackResult result)
        {
            _orderBLL.IsWaiting = false;
            _orderBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }
        #endregion

        #region Distribution

        /// <summary>
        /// 打印箱唛
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintPacket_Click(object sender, RoutedEventArgs e)
        {
            //选中的条数
            if (this.CheckIsSelectOrders())
            {
                ChoiceOrder[] aliOrders = this.GetSelectedItems();

                _orderBLL.IsWaiting = true;
                _orderBLL.WaitMessage = "正在获取箱唛数据...";
                // The selected orders go both to the work item and as the callback tag, so
                // PrintDefaultCallback can offer to mark those same orders.
                ThreadProxy.Execute(_orderBLL.QueryCreateShippingMarkPdf, aliOrders,
                 call => PrintDefaultCallback(call), aliOrders);
            }
        }

        private void PriceProduct_Click(object sender, RoutedEventArgs e)
        {
            //选中的条数
            if (this.CheckIsSelectOrders())
            {
                ChoiceOrder[] aliOrders = this.GetSelectedItems();

                _orderBLL.IsWaiting = true;
                _orderBLL.WaitMessage = "正在获取货品标签数据...";
                ThreadProxy.Execute(_orderBLL.CreateScItemBarcodePdf, aliOrders,
                call => PrintDefaultCallback(call), aliOrders);
            }
        }

        /// <summary>
        /// The result maps keys to PDF paths, with a null path for a failed entry. Entries with a
        /// path are joined into one temp PDF named by a new Guid under AppUtility.Temp_Pdfs. The
        /// null entries' keys are joined with commas and shown in the failure dialog. For {A: p1,
        /// B: null}, p1 goes to the joined file and "B" is listed.
        /// </summary>
        private void PrintDefaultCallback(ThreadProxyCallbackResult result)
        {
            _orderBLL.IsWaiting = false;
            _orderBLL.WaitMessage = "";
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);

            }
            else
            {
                var pdfFileName = Guid.NewGuid();
                var dic = result.Result as Dictionary<string, string>;

                var file = System.IO.Path.Combine(AppUtility.Temp_Pdfs, string.Format("{0}.pdf", pdfFileName));

                if (dic.Where(u => u.Value != null).IsEmptyAndGreaterThanZero())
                {

                    LogisticsClientHelper.JointPdfs(dic.Where(u => u.Value != null).Select(o => o.Value).ToList(), file);
                }

                if (dic.Where(u => u.Value == null).IsEmptyAndGreaterThanZero())
                {
                    MessageBoxHelper.ShowDialogWindow("提示", "共 <FONT color='red'>" + dic.Where(u => u.Value == null).Count().ToString() + "</FONT> 笔订单打印失败，请前往后台查看详情!", string.Join(",", dic.Where(u => u.Value == null).Select(o => o.Key)), "复制入库单编号");
                }
                if (dic.Where(u => u.Value != null).IsEmptyAndGreaterThanZero())
                {
                    // The orders passed here are all the selected orders from the tag, not only
                    // those whose PDF succeeded.
                    this.SelectMarksShowDialog(result.Tag as ChoiceOrder[], file);
                }
            }
        }


        /// <summary>
        /// Opens the joined PDF, then shows SelectMarks; only a true dialog result adds the chosen
        /// marks. AddMark runs directly here, not through ThreadProxy. The temp file is then
        /// deleted, and a failed delete is ignored.
        /// </summary>
        public void SelectMarksShowDialog(ChoiceOrder[] choiceOrders, string pdfPath)
        {
            LogisticsClientHelper.OpenFile(pdfPath);
            var w = new SelectMarks(true, false, null, null, pdfPath, MarkType.Other);
            var r = w.ShowDialog();
            if (r == true)
            {
                _orderBLL.AddMark(choiceOrders, w.GetSelectedMarks());
            }
            try
            {
                if (File.Exists(pdfPath))
                {
                    File.Delete(pdfPath);
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region 配货单

        /// <summary>
        /// 打印配货单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintPickingList_Click(object sender, RoutedEventArgs e)
        {
            // This print action does not call CheckIsSelectOrders; it uses whatever
            // GetSelectedItems returns.
            _orderBLL.IsWaiting = true;
            _orderBLL.WaitMessage = "正在加载数据...";

            ChoiceOrder[] aliorders = this.GetSelectedItems();

            ThreadProxy.Execute(() =>
            {
                return this.GetInvoices(aliorders);
            }, (result) =>
            {
                _orderBLL.IsWaiting = false;
                _orderBLL.WaitMessage = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else if (result.Result is List<PrintOrderInfo>)
                {
                    var invoiceView = new PrintInvoiceView(result.Result as List<PrintOrderInfo>, true);
                    invoiceView.ShowDialog();
                }
            }, null);
        }

        /// <summary>
        /// Builds one PrintOrderInfo per order with one line per product. The image is the SKU
        /// image, or the product image when the SKU image is blank. Null-conditional access leaves
        /// SKU, image and item code null when DisplayChoiceSkuProduct or its WarehouseProduct is
        /// missing.
        /// </summary>
        private List<PrintOrderInfo> GetInvoices(ChoiceOrder[] aliOrders)
        {
            List<PrintOrderInfo> infos = new List<PrintOrderInfo>();
            foreach (var aliOrder in aliOrders)
            {
                var productInfos = new List<PrintOrderProductInfo>();
                foreach (var item in aliOrder.OrderProducts)
                {
                    productInfos.Add(new PrintOrderProductInfo()
                    {
                        ProductName = item.ProductName,
                        Quantity = item.Quantity,
                        Sku = item.DisplayChoiceSkuProduct?.SkuCode?.ToString(),
                        Specification = item.Barcode,
                        ImageUrl = !string.IsNullOrWhiteSpace(item.DisplayChoiceSkuProduct?.SkuImg) ? item.DisplayChoiceSkuProduct?.SkuImg : item.DisplayChoiceSkuProduct?.ProductImg,
                        DeclareCnName = item.ProductName,
                        InventoryBrief = item.DisplayChoiceSkuProduct?.WarehouseProduct?.ItemCode,
                        Unit = "piece",
                        ProductId = item.ProductId.ToString(),
                        ProductIdAndSpecification = $"ID：{item.ProductId}\r\n编码：{item.DisplayChoiceSkuProduct?.WarehouseProduct?.ItemCode}"
                    });
                }
                infos.Add(new PrintOrderInfo()
                {
                    OrderId = aliOrder.PurchaseOrderNo.ToString(),
                    Remark = aliOrder.LocalRemark,
                    ShopName = aliOrder.CurrentShop.Nickname,
                    TotalCount = aliOrder.OrderProductQuantity,
                    ProductInfos = productInfos
                });

            }


            return infos;
        }
        #endregion

        private void DeleteOrder_Click(object sender, RoutedEventArgs e)
        {
            // The prompt shows the number of selected orders; GetSelectedItems is read again for
            // the deletion itself.
            if (CheckIsSelectOrders() && MessageBoxHelper.ConfirmYesNo(String.Format("确定删除选中的{0}个订单", this.GetSelectedItems().Count())))
            {
                // This call passes no callback, so no wait indicator or error message is shown
                // from this page.
                ThreadProxy.Execute(action: _orderBLL.Delete, arg: this.GetSelectedItems());
            }
        }

        private void CloseProductReset_Click(object sender, RoutedEventArgs e)
        {
            // Hides the pending-order hint; it reappears only after a later load on a day when it
            // has not yet been shown.
            _hint.MaxHeight = 0;
        }
    }
}
