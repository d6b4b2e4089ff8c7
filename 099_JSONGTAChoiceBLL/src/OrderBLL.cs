/*
 * Keeps the in-memory order list behind the order screens and syncs it with the local store and
 * the remote order API. BeginInitialize fills Datas from the local store. DownloadShopOrder queues
 * a background task whose Download method pages through remote orders for each shop, splits time
 * ranges that are too large, fetches line items and merges each order through SaveOrUpdateOrder
 * into both the store and Datas. Confirm, Delete, the mark methods and the label methods then act
 * on chosen orders and refresh Datas. Category counts come from ReCount, which also runs whenever
 * IsWaiting or IsDownloading turns false. One shared instance comes from CreateInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JSON.GTA.Entity;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.API;
using JSON.GTA.Tasks;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;
using JSON.GTA.BasicLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// 订单BLL
    /// </summary>
    public class OrderBLL : NotifyPropertyBase
    {
        /// <summary>
        /// Cached instance handed out by CreateInstance.
        /// </summary>
        private static OrderBLL _orderInstance;

        /// <summary>
        /// 创建当前实例
        /// </summary>
        /// <returns></returns>
        public static OrderBLL CreateInstance()
        {
            // The first call builds the instance and later calls return the same object. The
            // constructor has no access modifier, so it is private and this is the only way in
            // from outside.
            if (_orderInstance == null)
            {
                _orderInstance = new OrderBLL();
            }

            return _orderInstance;
        }

        /// <summary>
        /// 选择仓库商品图片回调
        /// </summary>
        public System.Func<ChoiceOrderProduct[], bool> SelectWarehouseProductImage;


        /// <summary>
        /// Local store and remote API access, taken from their Current instances in the constructor
        /// and used by every load, save and sync method below.
        /// </summary>
        IOrderDAL _orderDAL;
        OrderApi _orderApi;

        /// <summary>
        /// Setup order: subscribe to shop changes, fill Shops, take the store and API, build
        /// categories, select the Ordered category, create the search object, then restore the
        /// saved list display mode.
        /// </summary>
        OrderBLL()
        {
            // Shops is rebuilt every time AppContext raises ShopChange, so later downloads and
            // loads use the current shop set.
            AppContext.ShopChange += new EventHandler(AppContext_ShopChange);
            setShops();

            _orderDAL = OrderDAL.Current;
            _orderApi = OrderApi.Current;

            this.Categories = OrderCategoryInfo.CreateCategories();
            // First throws if CreateCategories yields no category named Ordered. Setting the
            // property here raises SelectedCategoryChanged, but IsDownloading is still false, so
            // no recount happens yet.
            this.SelectedCategory = this.Categories.First(item => item.CategoryName == ChoiceCategoryName.Ordered);

            this.SearchValue = new OrderSearchBLL();
            // If the saved display-mode text does not parse as a ShowStateType, Enum.Parse throws,
            // the exception is swallowed, and the Picture default stays.
            try
            {
                string show = SettingBLL.CreateInstance().GetSetting(SettingKeys.OrderListDisplayMode);
                if (!string.IsNullOrWhiteSpace(show))
                {
                    this.SelectShowStateType = (ShowStateType)Enum.Parse(typeof(ShowStateType), show);
                }
            }
            catch
            {

            }


        }

        /// <summary>
        /// 回调处理方法
        /// </summary>
        /// <param name="choiceOrders"></param>
        /// <returns></returns>
        public bool OnSelectWarehouseProductImage(ChoiceOrderProduct[] choiceOrders)
        {

            // The callback is copied to a local and run through the application dispatcher's
            // Invoke, which blocks the calling thread until the UI thread returns. A handler must
            // be assigned first, and its bool result comes back through the cast.
            System.Func<ChoiceOrderProduct[], bool> d = SelectWarehouseProductImage;
            return (bool)Application.Current.Dispatcher.Invoke(d, new object[] { choiceOrders });
        }

        void AppContext_ShopChange(object sender, EventArgs e)
        {
            setShops();
        }

        private void setShops()
        {
            // Only Choice shops marked for display are kept. If there are no associated shops,
            // Shops keeps its previous value.
            var shop = AppContext.AssociatedShops?.Where(s => s.ShopType == ShopType.Choice && s.IsDisplay);
            if (shop != null)
            {
                // ToArray takes a snapshot of the filtered shops. Later changes to AssociatedShops
                // have no effect until the next ShopChange.
                this.Shops = shop.ToArray();
            }
        }

        String _waitMessage;
        /// <summary>
        /// 等待提示
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                // Change notification is raised only when the text actually changes.
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        private bool _isWaiting;

        /// <summary>
        /// 是否等待
        /// </summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                    // When waiting ends, the wait text is cleared and the category counts are
                    // recomputed. This is how BeginInitialize and Delete refresh the counts in
                    // their finally blocks.
                    if (value == false)
                    {
                        this.WaitMessage = string.Empty;
                        ReCount();
                    }
                }
            }
        }

        private OnlineShop[] _shops;

        /// <summary>
        /// 店铺集合
        /// </summary>
        public OnlineShop[] Shops
        {
            get { return _shops; }
            set
            {
                // This is a reference comparison. A new array holding the same shops still counts
                // as a change and raises notification.
                if (_shops != value)
                {
                    _shops = value;
                    OnPropertyChanged("Shops");
                }
            }
        }

        /// <summary>
        /// Picture is the default. It stays when the saved setting is empty or fails to parse.
        /// </summary>
        private ShowStateType _selectShowStateType = ShowStateType.Picture;
        /// <summary>
        /// 查看大图or缩略图
        /// </summary>
        public ShowStateType SelectShowStateType
        {
            get { return _selectShowStateType; }
            set
            {
                if (_selectShowStateType != value)
                {
                    _selectShowStateType = value;
                    this.OnPropertyChanged("SelectShowStateType");
                }
            }
        }
        private OrderCategoryInfo _selectedCagegory;

        /// <summary>
        /// 当前选择的分类
        /// </summary>
        public OrderCategoryInfo SelectedCategory
        {
            get { return _selectedCagegory; }
            set
            {
                if (_selectedCagegory != value)
                {
                    // The previous value is kept so the event carries both the new and the old
                    // category.
                    var old = _selectedCagegory;
                    _selectedCagegory = value;

                    OnPropertyChanged("SelectedCategory");
                    OnSelectedCategoryChanged(new ComponentModel.ChangedEventArgs<OrderCategoryInfo>(value, old));
                    // Counts are recomputed on a category switch only while a download is running.
                    if (this.IsDownloading)
                    {
                        this.ReCount();
                    }
                }
            }
        }

        /// <summary>
        /// 引发SelectedCategoryChanged事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedCategoryChanged(ComponentModel.ChangedEventArgs<OrderCategoryInfo> e)
        {
            // The event is raised only when there are subscribers.
            if (SelectedCategoryChanged != null)
            {
                SelectedCategoryChanged(this, e);
            }
        }

        /// <summary>
        /// 当前选择的分类发生变化时引发该事件
        /// </summary>
        public event EventHandler<ComponentModel.ChangedEventArgs<OrderCategoryInfo>> SelectedCategoryChanged;

        /// <summary>
        /// 条件过滤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Filter(object item)
        {
            // Works as an object predicate: null or non-ChoiceOrder items are rejected. An order
            // passes only when both the selected category and the search conditions accept it.
            if (item != null)
            {
                ChoiceOrder order = item as ChoiceOrder;
                if (order != null)
                {
                    return this.SelectedCategory.Filter(order) && this.SearchValue.Filter(order);
                }
            }

            return false;
        }

        private ChoiceOrder _selectedItem;

        /// <summary>
        /// 当前选定的项
        /// </summary>
        public ChoiceOrder SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        private bool _isDownloading;

        /// <summary>
        /// 是否正在下载
        /// </summary>
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                if (_isDownloading != value)
                {
                    _isDownloading = value;
                    OnPropertyChanged("IsDownloading");
                    if (value == false)
                    {
                        this.ReCount();
                    }
                }
            }
        }

        private ObservableCollection<ChoiceOrder> _datas;

        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<ChoiceOrder> Datas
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

        /// <summary>
        /// 搜索订单线上状态
        /// </summary>
        public OrderOnlineState[] SearchOrderStatusItems
        {
            // These three read-only lists come straight from static members of OrderSearchBLL.
            get { return OrderSearchBLL.SearchOrderStatusItems; }
        }

        /// <summary>
        /// 搜索日期类型
        /// </summary>
        public AliOrderDateType[] SearchDateTypeItems
        {
            get { return OrderSearchBLL.SearchDateTypeItems; }
        }
        /// <summary>
        /// 搜索订单类型
        /// </summary>
        public AliOrderProductType[] SearchProductType
        {
            get { return OrderSearchBLL.SearchProductType; }
        }

        /// <summary>
        /// 分类集合
        /// </summary>
        public OrderCategoryInfo[] Categories { get; private set; }

        /// <summary>
        /// 分类信息
        /// </summary>
        public OrderSearchBLL SearchValue { get; private set; }



        /// <summary>
        /// 判断异常
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public static bool IsException(ChoiceOrder order)
        {
            // An order counts as exceptional when any of its marks has type Exception. Orders with
            // null Marks are never exceptional.
            if (order.Marks != null)
            {
                foreach (MemberMark mark in order.Marks)
                {
                    if (mark.MType == MarkType.Exception)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 计算分类的数量
        /// </summary>
        public List<string> ReCount()
        {
            // The eight slots are indexed by category number. For orders that pass the search
            // filter, slot 7 counts all of them. A NotHasCollected order adds to the slot equal to
            // its LocalState's numeric value, and an AllInFive order adds to slot 6. Example:
            // three matching orders, two NotHasCollected with LocalState value 2 and one
            // AllInFive, give count[2]=2, count[6]=1 and count[7]=3. The selected category plays
            // no part here.
            List<string> orderNos = new List<string>();
            int[] count = new int[8];
            if (this.Datas != null)
            {
                foreach (ChoiceOrder order in this.Datas)
                {
                    if (this.SearchValue.Filter(order))
                    {
                        orderNos.Add(order.PurchaseOrderNo);
                        count[7]++;//全部
                        if (order.OrderType== ChoiceOrderType.NotHasCollected)
                        {
                            // The LocalState number is used directly as the slot index, so local
                            // states and category names share numbering.
                            count[(int)order.LocalState]++; 
                        }
                        else if (order.OrderType== ChoiceOrderType.AllInFive)
                        {
                            count[6]++;//采集中
                        }
                    }
                }
            }
            // Only categories whose numeric name is 7 or less get a new Count. Any other category
            // keeps its previous value. The returned list holds the purchase numbers of every
            // order that passed the search.
            foreach (OrderCategoryInfo categoryInfo in this.Categories)
            {
                if ((int)categoryInfo.CategoryName <= 7)
                {
                    categoryInfo.Count = count[(int)categoryInfo.CategoryName];

                }
            }
            return orderNos;
        }

        /// <summary>
        /// 开始初始化
        /// </summary>
        public void BeginInitialize()
        {
            // IsWaiting is set first and cleared in the finally block, so the wait indicator
            // always ends and ReCount runs once more even if loading fails.
            try
            {
                IsWaiting = true;
                WaitMessage = Lang.InitializingMessage;
                List<ChoiceOrder> orders = new List<ChoiceOrder>();
                var marks = MarkBLL.Instance.Items.ToArray();
                try
                {
                    // Only stored orders created within the last three months are loaded, together
                    // with the current mark definitions.
                    List<ChoiceOrder> dbOrders = _orderDAL.GetOrderList(marks, new ChoiceOrderFilter() { StartDatetime = DateTime.Now.AddMonths(-3)});
                    // The loaded list is used only when IsEmptyAndGreaterThanZero holds. Orders
                    // with no shop, or with a shop outside the current Shops set, are dropped.
                    if (dbOrders.IsEmptyAndGreaterThanZero())
                    {
                        dbOrders.RemoveAll(s => s.CurrentShop == null || !Shops.Contains(s.CurrentShop));
                        orders.AddRange(dbOrders);
                    }
                }
                catch (Exception ex)
                {
                    // A store failure is shown to the user and leaves orders empty, so Datas
                    // becomes an empty collection instead of keeping old data.
                    UserInterfaceFactory.Message.ShowMessage(string.Format("订单加载异常:{0}", ex.Message));
                }
                // A new collection replaces the old one, so bindings receive a Datas change
                // notification.
                this.Datas = new ObservableCollection<ChoiceOrder>(orders);
                this.ReCount();
            }
            finally
            {
                IsWaiting = false;
            }
        }

        /// <summary>
        /// 订单数据加载完成时引发
        /// </summary>
        public event EventHandler LoadingDataFinish;

        /// <summary>
        /// 结束初始化
        /// </summary>
        public void EndInitialize()
        {
            // Raises LoadingDataFinish with null sender and arguments. It is kept apart from
            // BeginInitialize so the caller decides when listeners hear that loading is done.
            LoadingDataFinish?.Invoke(null, null);
        }

        /// <summary>
        /// 更新内存数据源
        /// </summary>
        /// <param name="item"></param>
        private void UpdateOrderForMemory(ChoiceOrder item)
        {
            // Orders without a positive LocalId are refused with a message, because Compare
            // matches on LocalId.
            if (item.LocalId <= 0)
            {
                UserInterfaceFactory.Message.ShowMessage("当订单自增长ID小于或等于零时不能添加");
                return;
            }
            if (this.Datas != null)
            {
                // InsertOrReplaceForThread uses Compare, so an entry with the same LocalId and
                // shop id is replaced and otherwise the order is added. Nothing happens before
                // Datas is loaded.
                Datas.InsertOrReplaceForThread(item, Compare);
            }
        }

        /// <summary>
        /// 订单比较
        /// </summary>
        /// <param name="order1"></param>
        /// <param name="order2"></param>
        /// <returns></returns>
        static bool Compare(ChoiceOrder order1, ChoiceOrder order2)
        {
            // Null never matches. Both orders must have a CurrentShop, because its ShopId is read.
            if (order1 == null || order2 == null)
            {
                return false;
            }
            return order1.LocalId == order2.LocalId && order1.CurrentShop.ShopId == order2.CurrentShop.ShopId;
        }

        /// <summary>
        /// 从内存数据源中移除
        /// </summary>
        /// <param name="order"></param>
        private void RemoveOrderForMemory(ChoiceOrder order)
        {
            // An order with a positive LocalId is removed by LocalId and shop id. Otherwise it is
            // removed by purchase number and shop id. An order with neither throws. Datas must be
            // loaded before this runs.
            if (order.LocalId > 0)
            {
                this.Datas.RemoveForThread(d => { return d.CurrentShop.ShopId == order.CurrentShop.ShopId && d.LocalId == order.LocalId; });
            }
            else if (!order.PurchaseOrderNo.IsEmpty())
            {
                this.Datas.RemoveForThread(d => { return d.CurrentShop.ShopId == order.CurrentShop.ShopId && d.PurchaseOrderNo == order.PurchaseOrderNo; });
            }
            else
            {
                throw new Exception("当前订单无序号ID与订单号，无法移除！");
            }
        }

        /// <summary>
        /// 找到不合并的订单
        /// </summary>
        /// <param name="purchaseOrderNo">订单号</param>
        /// <param name="currentShop">当前店铺</param>
        /// <returns></returns>
        public ChoiceOrder FindNotMergeOrder(string purchaseOrderNo, OnlineShop currentShop)
        {
            // Returns the first in-memory order with the given purchase number. A null shop
            // accepts any shop, and otherwise ShopIdentity must match. Returns null when Datas is
            // null or nothing matches.
            if (this.Datas != null)
            {
                foreach (ChoiceOrder o in this.Datas)
                {
                    if (o.PurchaseOrderNo == purchaseOrderNo)
                    {
                        if (currentShop == null)
                        {
                            return o;
                        }
                        else
                        {
                            if (currentShop.ShopIdentity == o.CurrentShop.ShopIdentity)
                            {
                                return o;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 获取订单商品图
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="product"></param>
        public ChoiceOrderProduct GetProductImage(OnlineShop CurrentShop, ChoiceOrderProduct product)
        {
            // The API fills in the passed product, and that same instance is returned.
            this._orderApi.GetProductImage(CurrentShop, product);
            return product;
        }

        /// <summary>
        /// 下载所有网店订单
        /// </summary>
        public void DownloadShopOrder()
        {
            // IsDownloading blocks a second download while one is running. It is set before the
            // task is queued and cleared only in Task_TaskCompleted.
            if (!this.IsDownloading)
            {
                this.IsDownloading = true;
                GTATask task = new GTATask(Lang.DownloadOrderTaskTitle, new Action<GTATask>(Download));
                TaskEngine.AddTask(task);
                task.TaskCompleted += new RunWorkerCompletedEventHandler(Task_TaskCompleted);
            }
        }

        /// <summary>
        /// Runs when the download task ends. Clearing IsDownloading triggers ReCount. The orders
        /// come from the list that Download stored in the task's Tag.
        /// </summary>
        void Task_TaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.IsDownloading = false;

            var orders = ((GTATask)sender).Tag as List<ChoiceOrder>;

            // Automatic image selection runs only when the AutoOrderSourcingSelect setting
            // converts to true, with false as the fallback.
            bool autoSource = SettingBLL.CreateInstance().GetSetting(SettingKeys.AutoOrderSourcingSelect).ToBoolean(false);
            if (orders?.IsEmptyAndGreaterThanZero() == true && autoSource)
            {
                var orderproducts = new List<ChoiceOrderProduct>();
                foreach (var order in orders)
                {
                    if (order.OrderProducts?.IsEmptyAndGreaterThanZero() == true)
                    {
                        foreach (var product in order.OrderProducts)
                        {
                            // Only products with more than one SKU entry and IsSelectProductImage
                            // set are collected. They are then passed together in one call to the
                            // UI-thread callback.
                            if (product.ChoiceSkuProducts?.IsEmptyAndGreaterThanZero() == true && product.ChoiceSkuProducts.Length > 1 && product.IsSelectProductImage)
                            {
                                orderproducts.Add(product);
                            }
                        }
                    }
                }
                if (orderproducts.IsEmptyAndGreaterThanZero())
                {
                    OnSelectWarehouseProductImage(orderproducts.ToArray());
                }
            }
        }

        /// <summary>
        /// 同步订单数据
        /// </summary>
        public void Download(GTATask task)
        {
            // For each shop the window ends at this run's start time. It begins 90 days back, or 7
            // days before the shop's last recorded sync so that recent changes are fetched again.
            // Example: a shop last synced at time T is queried from T minus 7 days up to now.
            var createStartDate = DateTime.Now.AddDays(-90);
            var startTime = DateTime.Now;

            task.Message = $"开始同步订单....";
            List<ChoiceOrder> ChoiceOrders = new List<ChoiceOrder>();
            // Tag is assigned before the shop loop, so the completion handler still sees orders
            // from shops finished before any failure.
            task.Tag = ChoiceOrders;

            foreach (OnlineShop shop in this.Shops)
            {
                try
                {
                    task.Message = $"正在同步 {shop} 订单....";
                    var shopStartDate = createStartDate;
                    DateTime? last = _orderDAL.GetDownloadTime((int)shop.ShopId);
                    if (last != null)
                    {
                        shopStartDate = last.Value.AddDays(-7);
                    }

                    // Eight online states times two order types give 16 paged query series per
                    // shop. Each returned order is tagged with its type inside DownloadOrder.
                    var orderStates = new OrderOnlineState[] { OrderOnlineState.ToBeConfirmed, OrderOnlineState.PlaceOrder_Succ, OrderOnlineState.PlaceOrder_Confirm, OrderOnlineState.WaitForSupplierSend, OrderOnlineState.WaitBuyerAcceptGoods, OrderOnlineState.SellerPartSend, OrderOnlineState.Closed, OrderOnlineState.Finish };
                    var productTypes = new ChoiceOrderType[] { ChoiceOrderType.AllInFive, ChoiceOrderType.NotHasCollected };

                    // Page size 100 combined with MaxPageCount 50 means a single time window is
                    // paged directly only up to 50 pages.
                    var page_size = 100;
                    var shopOrders = new List<ChoiceOrder>();

                    foreach (var state in orderStates)
                    {
                        foreach (var item in productTypes)
                        {
                            DownloadOrder(shop, shopStartDate, startTime, shopOrders, page_size, state, item);
                        }
                    }
                    ChoiceOrders.AddRange(shopOrders);

                    if (shopOrders.IsEmptyAndGreaterThanZero())
                    {
                        // Each downloaded order of this shop goes through the delegate. WaitAll
                        // blocks until they finish, before the sync time is recorded.
                        using (Multitask<ChoiceOrder, bool> OrderProductMultitask = new Multitask<ChoiceOrder, bool>(10, shopOrders.ToArray(), ChoiceOrder =>
                        {
                            // Once the task leaves the Start state, the remaining orders skip
                            // their item fetch and save.
                            if (task.State != TaskState.Start)
                            {
                                return false;
                            }
                            // The existing in-memory order is looked up by purchase number alone
                            // and handed to GetOrderItems. Datas must already be loaded by
                            // BeginInitialize.
                            var oldOrder = Datas.FirstOrDefault(o => { return o.PurchaseOrderNo == ChoiceOrder.PurchaseOrderNo; });

                            ChoiceOrder.OrderProducts = _orderApi.GetOrderItems(shop, ChoiceOrder, oldOrder);
                            // Saves run from several workers. SaveOrUpdateOrder serializes the
                            // write part with its AutoResetEvent.
                            SaveOrUpdateOrder(ChoiceOrder);
                            return true;
                        }))
                        {
                            OrderProductMultitask.WaitAll();
                        }
                    }
                    //记录该店铺最后同步时间
                    _orderDAL.UpdateDownloadTime((int)shop.ShopId, startTime);
                }
                catch (Exception ex)
                {
                    // The error is shown and then rethrown. Remaining shops are skipped, and the
                    // failing shop's sync time is not updated, so its next run uses the old window
                    // again.
                    UserInterfaceFactory.Message.ShowMessage("店铺" + shop.Nickname + "订单同步失败！原因：" + ex.Message);
                    throw;
                }
            }
            // Reached only when every shop synced without an exception.
            task.Message = "订单同步完成";
        }

        void OrderProductMultitask_DownloadChanged(object sender, EventArgs e)
        {
            var multitask = (Multitask<OnlineShop, bool>)sender;
            // Progress is FinishCount divided by Count, as a percentage rounded to two decimals.
            // Example: 3 of 8 finished shows 37.5.
            WaitMessage = string.Format("同步订单数据中，请稍后...{0}%", Math.Round(multitask.FinishCount.ToDouble(0d)
                / multitask.Count.ToDouble(0d) * 100, 2));
        }

        /// <summary>
        /// Page threshold for splitting a time window. At 100 orders per page, 50 pages means 5000
        /// orders.
        /// </summary>
        private static int MaxPageCount = 50;

        /// <summary>
        /// 按时间段分段下载订单数据
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="dateStart"></param>
        /// <param name="dateEnd"></param>
        /// <param name="eachTimeSpan"></param>
        /// <param name="page_size"></param>
        /// <param name="ChoiceOrders"></param>
        /// <param name="state"></param>
        /// <param name="item"></param>
        private void DelayThePage(OnlineShop shop, DateTime dateStart, DateTime dateEnd, TimeSpan eachTimeSpan, int page_size, List<ChoiceOrder> ChoiceOrders, OrderOnlineState state, ChoiceOrderType item)
        {
            // Splits the range into consecutive windows of eachTimeSpan, clipping the last one to
            // dateEnd. Each window is fetched by DownloadOrder, which may split it again. Example:
            // ten days with a 48-hour span gives five windows.
            var from = dateStart;
            while (from < dateEnd)
            {
                var to = from.Add(eachTimeSpan);
                if (to > dateEnd)
                    to = dateEnd;

                DownloadOrder(shop, from, to, ChoiceOrders, page_size, state, item);
                from = to;
            }
        }

        /// <summary>
        /// 下载指定店铺指定时间段的订单数据
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="ChoiceOrders"></param>
        /// <param name="page_size"></param>
        /// <param name="state"></param>
        /// <param name="item"></param>
        private void DownloadOrder(OnlineShop shop, DateTime startTime, DateTime endTime, List<ChoiceOrder> ChoiceOrders, int page_size, OrderOnlineState state, ChoiceOrderType item)
        {
            // totalPages starts at 1 so the first page is always requested. Each call then updates
            // totalPages through the out parameter, and the loop continues until that many pages
            // are read.
            var pageIndex = 1;
            var totalPages = 1;
            for (; pageIndex <= totalPages; pageIndex++)
            {
                var orders = _orderApi.GetOrders(shop, startTime, endTime, item, pageIndex, page_size, state, null, out totalPages);

                // When the first page reports more than 50 pages, its orders are discarded and the
                // range is split into smaller windows and fetched from scratch.
                if (pageIndex == 1 && totalPages > MaxPageCount)
                {
                    var eachTimeSpan = CalcEachTimeSpan(startTime, endTime, totalPages);
                    DelayThePage(shop, startTime, endTime, eachTimeSpan, page_size, ChoiceOrders, state, item);
                    return;
                }

                foreach (var ChoiceOrder in orders)
                {
                    // The queried type is stamped on each order. ReCount later uses it to choose a
                    // count slot.
                    ChoiceOrder.OrderType = item;
                    ChoiceOrders.Add(ChoiceOrder);
                }
            }
        }

        /// <summary>
        /// multiple is the ceiling of totalPage divided by 50. The range is cut into that many
        /// windows using whole hours, then minutes, then seconds, whichever unit has more units
        /// than multiple. Example: 120 pages gives (120+49)/50 = 3, and a 90-day range of 2160
        /// hours gives 720-hour windows. Integer truncation can shorten windows, and DelayThePage
        /// simply adds an extra clipped one.
        /// </summary>
        private static TimeSpan CalcEachTimeSpan(DateTime createDateStart, DateTime createDateEnd, int totalPage)
        {
            var totalTime = createDateEnd - createDateStart;
            var totalHours = totalTime.TotalHours;
            var multiple = (totalPage + MaxPageCount - 1) / MaxPageCount;
            if (totalTime.TotalHours > multiple) return TimeSpan.FromHours((int)totalHours / multiple);

            if (totalTime.TotalMinutes > multiple) return TimeSpan.FromMinutes((int)totalTime.TotalMinutes / multiple);

            if (totalTime.TotalSeconds > multiple) return TimeSpan.FromSeconds((int)totalTime.TotalSeconds / multiple);

            // Reached only when the range has no more whole seconds than the number of windows
            // needed, so it cannot be split further.
            throw new Exception($"{createDateStart:yyyy-MM-dd HH:mm:ss} 到 {createDateEnd:yyyy-MM-dd HH:mm:ss}之间的订单为{totalPage}，已超过{MaxPageCount}页");
        }

        void Multitask_DownloadChanged(object sender, EventArgs e)
        {
            // Only casts the sender to the same Multitask type as the handler above.
            var multitask = (Multitask<OnlineShop, bool>)sender;
        }

        /// <summary>
        /// 更新订单商品信息
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool UpdateOrderProduct(ChoiceOrder order)
        {
            // Passed straight to the store.
            return _orderDAL.UpdateOrderProduct(order);
        }

        /// <summary>
        /// 保存或跟新订单
        /// </summary>
        /// <param name="newValue"></param>
        public ChoiceOrder SaveOrUpdateOrder(ChoiceOrder newValue)
        {
            // The local state is derived from the online state before anything else, so both new
            // and merged orders carry it.
            newValue.LocalState = GetLocalStatus(newValue.OnlineState);

            // The existing order is found in memory by purchase number and shop. If it is not
            // there but the store reports the purchase number exists, it is read from the store
            // with the current marks.
            var oldValue = FindNotMergeOrder(newValue.PurchaseOrderNo, newValue.CurrentShop);
            var exist = _orderDAL.Exist(newValue.PurchaseOrderNo);
            if (oldValue == null && exist)
            {
                oldValue = _orderDAL.GetOrder(MarkBLL.Instance.Items.ToArray(), newValue.PurchaseOrderNo);
            }
            // The event starts signaled, so the first caller passes. The finally block signals it
            // again, so only one add or update with its memory refresh runs at a time. The lookups
            // above run outside this section.
            this._synsAutoResetEvent.WaitOne();
            try
            {
                ChoiceOrder findOrder;
                if (oldValue == null)
                {
                    this._orderDAL.AddOrder(newValue);
                    findOrder = newValue;
                }
                else
                {
                    //不更新创建时间
                    oldValue.GmtExpiration = newValue.GmtExpiration;
                    // Only state, expiry, arrival, description and packet fields are copied onto
                    // the existing order. Local fields such as marks and remark stay as stored.
                    oldValue.LocalState = newValue.LocalState;
                    oldValue.OnlineState = newValue.OnlineState;
                    oldValue.PreArriveTime = newValue.PreArriveTime;
                    oldValue.StatusDesc = newValue.StatusDesc;
                    oldValue.HasPacket = newValue.HasPacket;
                    // Every downloaded product must match a stored product by ProductId. If none
                    // matches, the assignment throws and the catch below wraps the error.
                    var oldItems = newValue.OrderProducts;
                    foreach (var item in oldItems)
                    {
                        var storedProduct = oldValue.OrderProducts.FirstOrDefault(s => s.ProductId == item.ProductId);
                        storedProduct.ReceivedDefectiveQty = item.ReceivedDefectiveQty;
                        storedProduct.ReceivedNormalQty = item.ReceivedNormalQty;
                        storedProduct.ChoiceSkuProducts = item.ChoiceSkuProducts;
                    }
                    this._orderDAL.UpdateOrder(oldValue);
                    findOrder = oldValue;
                }
                // Memory is refreshed only after the store write succeeds, with the instance that
                // was written.
                UpdateOrderForMemory(findOrder);
                return findOrder;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new exception whose message holds the full text of
                // the original.
                throw new Exception(string.Format("订单保存失败：{0}", ex));
            }
            finally
            {
                this._synsAutoResetEvent.Set();
            }
        }

        AutoResetEvent _synsAutoResetEvent = new AutoResetEvent(true);

        /// <summary>
        /// 根据网络状态获取本地状态
        /// </summary>
        /// <param name="onlineStatus"></param>
        /// <returns></returns>
        OrderLocalState GetLocalStatus(OrderOnlineState onlineStatus)
        {
            // Each of the eight states requested in Download has a case here. Any other state maps
            // to Unknown.
            switch (onlineStatus)
            {
                case OrderOnlineState.Closed://被关闭
                    return OrderLocalState.Canceled;//已取消

                case OrderOnlineState.ToBeConfirmed: //待确认
                    return OrderLocalState.NotSourceing;//未采集

                case OrderOnlineState.PlaceOrder_Succ://下单成功
                case OrderOnlineState.PlaceOrder_Confirm://确认下单完成
                    return OrderLocalState.NoPurchase;//未采购

                case OrderOnlineState.WaitForSupplierSend://卖家未发货
                case OrderOnlineState.SellerPartSend://卖家部分发货
                    return OrderLocalState.HasInStock;//已入库

                case OrderOnlineState.WaitBuyerAcceptGoods://卖家已发货,等待买家收货
                case OrderOnlineState.Finish://订单成功结束
                    return OrderLocalState.HasFinish;//已完成

                default:
                    return OrderLocalState.Unknown;//未知
            }
        }

        /// <summary>
        /// 确认订单
        /// </summary>
        /// <param name="orders"></param>
        public void Confirm(ChoiceOrder[] orders)
        {
            // Orders are confirmed one by one. A failed API call or exception counts as a failure
            // and the loop continues with the next order. WaitMessage shows running totals after
            // each order, and the counts are recomputed at the end.
            int successCount = 0;
            int failCount = 0;

            foreach (ChoiceOrder item in orders)
            {
                try
                {
                    if (this._orderApi.ConfirmPurchaseOrder(item.CurrentShop, item.PurchaseOrderNo, true))
                    {
                        // These values match what GetLocalStatus gives for PlaceOrder_Succ, so a
                        // later sync leaves a confirmed order in the same local state.
                        item.LocalState = OrderLocalState.NoPurchase;
                        item.OnlineState = OrderOnlineState.PlaceOrder_Succ;

                        _orderDAL.UpdateLocalState(item.LocalId, item.LocalState);
                        UpdateOrderForMemory(item);

                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }
                }
                catch (Exception ex)
                {
                    failCount++;
                    UserInterfaceFactory.Message.ShowMessage("采购单号(" + item.PurchaseOrderNo + ")确认失败，原因：" + ex.Message);
                }
                WaitMessage = string.Format("正在确认订单，成功：{0}，失败：{1}", successCount, failCount);
            }

            this.ReCount();
        }

        /// <summary>
        /// 获取仓库取货标签
        /// </summary>
        /// <param name="choiceOrders"></param>
        /// <returns></returns>
        public Dictionary<string, string> QueryCreateShippingMarkPdf(ChoiceOrder[] choiceOrders)
        {
            // Each order's label request goes through the delegate. A failed request maps its
            // purchase number to null instead of aborting the rest. Duplicate purchase numbers in
            // the input make Dictionary.Add throw.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            using (Multitask<ChoiceOrder, KeyValuePair<string, string>> multitask = new Multitask<ChoiceOrder, KeyValuePair<string, string>>(7, choiceOrders, choiceOrder =>
             {
                 try
                 {
                     var value = this._orderApi.QueryCreateShippingMarkPdf(choiceOrder.CurrentShop, choiceOrder.PurchaseOrderNo);

                     return new KeyValuePair<string, string>(choiceOrder.PurchaseOrderNo, value);
                 }
                 catch (Exception)
                 {
                     return new KeyValuePair<string, string>(choiceOrder.PurchaseOrderNo, null);
                 }
             }))
            {
                multitask.WaitAll();

                foreach (var item in multitask.FinishDatas)
                {
                    dic.Add(item.Key, item.Value);
                }
            }

            return dic;
        }

        /// <summary>
        /// 生成商业条码标签
        /// </summary>
        /// <param name="choiceOrders"></param>
        /// <returns></returns>
        public Dictionary<string, string> CreateScItemBarcodePdf(ChoiceOrder[] choiceOrders)
        {
            // Works like QueryCreateShippingMarkPdf with a different API call: failures map to
            // null, and duplicate purchase numbers make Add throw.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            using (Multitask<ChoiceOrder, KeyValuePair<string, string>> multitask = new Multitask<ChoiceOrder, KeyValuePair<string, string>>(7, choiceOrders, choiceOrder =>
            {
                try
                {
                    var value = this._orderApi.CreateScItemBarcodePdf(choiceOrder.CurrentShop, choiceOrder.PurchaseOrderNo);
                    return new KeyValuePair<string, string>(choiceOrder.PurchaseOrderNo, value);
                }
                catch (Exception)
                {
                    return new KeyValuePair<string, string>(choiceOrder.PurchaseOrderNo, null);
                }
            }))
            {
                multitask.WaitAll();

                foreach (var item in multitask.FinishDatas)
                {
                    dic.Add(item.Key, item.Value);
                }
            }
            return dic;
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        /// <param name="orders"></param>
        public void Delete(ChoiceOrder[] orders)
        {
            IsWaiting = true;
            try
            {
                // Orders are processed from last to first. The message shows the loop index, so
                // three orders display 2, 1 and 0. An order leaves memory only when the store
                // delete returns true.
                for (var i = orders.Length - 1; i >= 0; i--)
                {
                    WaitMessage = "正在删除" + i.ToString() + "个订单...";
                    if (_orderDAL.ShiftDelete(orders[i]))
                    {
                        RemoveOrderForMemory(orders[i]);
                    }
                }
            }
            finally
            {
                IsWaiting = false;
            }
        }


        /// <summary>
        /// 添加订单标记
        /// </summary>
        /// <param name="orders"></param>
        /// <param name="marks"></param>
        public bool AddMark(ChoiceOrder[] orders, params MemberMark[] marks)
        {
            return setMark(orders, marks);
        }

        private bool setMark(ChoiceOrder[] orders, MemberMark[] marks)
        {
            // Each mark is cloned once and stamped with the current time. The same clones are then
            // shared by every order. A clone with the same SeqId replaces the order's existing
            // mark, and otherwise it is appended.
            var dict = new Dictionary<int, IList<MemberMark>>();

            var list = new MemberMark[marks.Length];
            for (var i = 0; i < marks.Length; i++)
            {
                list[i] = marks[i].Clone(false);
                list[i].MarkDateTime = DateTime.Now;
            }

            foreach (var item in orders)
            {
                if (item.Marks != null)
                {
                    var orderMarks = new List<MemberMark>(item.Marks);
                    foreach (var mark in list)
                    {
                        var idx = orderMarks.IndexOf(tmp => tmp.SeqId == mark.SeqId);
                        if (idx == -1)
                            orderMarks.Add(mark);
                        else
                            orderMarks[idx] = mark;
                    }
                    // Entries are keyed by LocalId, so two given orders with the same LocalId
                    // share one entry and the later order wins.
                    dict[item.LocalId] = orderMarks;
                }
                else
                {
                    dict[item.LocalId] = new List<MemberMark>(list);
                }
            }

            // Memory is changed only after the store accepts the whole set of new mark lists.
            if (SetMark(dict))
            {
                UpdateMemoryDatas(orders, dict);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Orders whose LocalId is missing from the map are left untouched. Each update is sent
        /// synchronously to AppContext's synchronization context, which assigns a new
        /// MarkCollection and replaces the order in Datas.
        /// </summary>
        private void UpdateMemoryDatas(ChoiceOrder[] orders, Dictionary<int, IList<MemberMark>> dict)
        {
            foreach (var order in orders)
            {
                IList<MemberMark> tmps;
                if (dict.TryGetValue(order.LocalId, out tmps))
                {
                    AppContext.asyncOperation.SynchronizationContext.Send(args =>
                    {
                        object[] list = (object[])args;
                        var source = (ChoiceOrder)list[0];
                        var values = (MarkCollection)list[1];
                        source.Marks = values;

                        UpdateOrderForMemory(source);
                    }, new object[] { order, new MarkCollection(tmps) });
                }
            }
        }

        /// <summary>
        /// 设置标记(只在DAL层调用)
        /// </summary>
        /// <param name="dict"></param>
        public bool SetMark(Dictionary<int, IList<MemberMark>> dict)
        {
            return _orderDAL.SetMark(dict);
        }

        /// <summary>
        /// 移除标记
        /// </summary>
        /// <param name="orders"></param>
        /// <param name="mark"></param>
        public bool RemoveMark(ChoiceOrder[] orders, MemberMark mark)
        {
            return removeMark(orders, mark);
        }

        private bool removeMark(ChoiceOrder[] orders, MemberMark mark)
        {
            // Only orders that actually lost a mark get an entry. The store is still called when
            // the map is empty.
            var dict = new Dictionary<int, IList<MemberMark>>();

            foreach (var item in orders)
            {
                if (item.Marks != null)
                {
                    var list = new List<MemberMark>(item.Marks);
                    if (list.RemoveAll(tmp => tmp.SeqId == mark.SeqId) > 0)
                    {
                        dict[item.LocalId] = list;
                    }
                }
            }

            if (SetMark(dict))
            {
                UpdateMemoryDatas(orders, dict);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 移除所有标记
        /// </summary>
        /// <param name="orders"></param>
        /// <param name="isException"></param>
        public bool RemoveAllMark(ChoiceOrder[] orders, bool isException)
        {
            return removeAllMark(orders, isException);
        }

        private bool removeAllMark(ChoiceOrder[] orders, bool isException)
        {
            // Removes only marks of the chosen type, Exception or Common, that also have IsCancel
            // set.
            var dict = new Dictionary<int, IList<MemberMark>>();

            foreach (var item in orders)
            {
                if (item.Marks != null)
                {
                    MarkType mtype = MarkType.Common;
                    if (isException)
                        mtype = MarkType.Exception;
                    var list = new List<MemberMark>(item.Marks);
                    if (list.RemoveAll(tmp => tmp.MType == mtype && tmp.IsCancel) > 0)
                    {
                        dict[item.LocalId] = list;
                    }
                }
            }

            if (SetMark(dict))
            {
                UpdateMemoryDatas(orders, dict);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改订单标记选中状态
        /// </summary>
        /// <param name="orders"></param>
        /// <param name="mark"></param>
        /// <returns></returns>
        public bool ModifyMark(ChoiceOrder[] orders, MemberMark mark)
        {
            // The special mark named All clears marks of its type through RemoveAllMark, and true
            // is returned whatever that call reports.
            if (mark.Name == "All")
            {
                RemoveAllMark(orders, mark.MType == MarkType.Exception);
                return true;
            }

            bool allSaved = true;

            // Orders are handled per shop, and each shop's marks are saved separately.
            var groups = from o in orders
                         group o by o.CurrentShop into x
                         select new { Key = x.Key, Value = x.ToArray() };

            var ordersByShop = groups.ToDictionary(x => x.Key, x => x.Value);

            foreach (var shopOrders in ordersByShop)
            {
                var dict = new Dictionary<int, IList<MemberMark>>();
                // Orders without this mark receive it. The mark instance itself is added, not a
                // clone.
                foreach (var item in shopOrders.Value)
                {
                    if (item.Marks != null)
                    {
                        if (!item.Marks.Contains(m => m.SeqId == mark.SeqId))
                        {
                            var list = new List<MemberMark>(item.Marks);
                            list.Add(mark);
                            dict[item.LocalId] = list;
                        }
                    }
                    else
                    {
                        var list = new List<MemberMark>();
                        list.Add(mark);
                        dict[item.LocalId] = list;
                    }
                }

                // If every order in this shop already had the mark, the action becomes a toggle
                // and removes it from all of them. Example: two orders both carrying the mark both
                // lose it. If only one carried it, the other gains it and nothing is removed.
                if (dict.Keys.Count == 0)
                {
                    foreach (var item in shopOrders.Value)
                    {
                        if (item.Marks != null)
                        {
                            var list = new List<MemberMark>(item.Marks);
                            if (list.RemoveAll(tmp => tmp.SeqId == mark.SeqId) > 0)
                            {
                                dict[item.LocalId] = list;
                            }
                        }
                    }
                }


                // A failed save leaves that shop's memory unchanged and makes the method return
                // false. Later shops are still saved.
                if (_orderDAL.SetMark(dict))
                {
                    UpdateMemoryDatas(shopOrders.Value, dict);
                }
                else if (allSaved)
                {
                    allSaved = false;
                }
            }

            return allSaved;

        }

        /// <summary>
        /// 保存本地备注
        /// </summary>
        /// <param name="order"></param>
        /// <param name="value"></param>
        public void UpdateLocalRemark(ChoiceOrder order, string value)
        {
            // The in-memory remark changes only when the store reports success.
            if (this._orderDAL.UpdateLocalRemark(order.LocalId, value))
            {
                order.LocalRemark = value;
            }
        }

        /// <summary>
        /// 更新修改包裹状态
        /// </summary>
        /// <param name="LocalId"></param>
        /// <param name="item"></param>
        public void UpdateHasPacket(int LocalId, ChoiceOrder item)
        {
            // The packet flag and the local state are written as two separate store calls keyed by
            // the given LocalId, then memory and counts are refreshed.
            _orderDAL.UpdateHasPacket(LocalId, item.HasPacket);
            _orderDAL.UpdateLocalState(LocalId, item.LocalState);
            UpdateOrderForMemory(item);
            ReCount();
        }
    }
}
