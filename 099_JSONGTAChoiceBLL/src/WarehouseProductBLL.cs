/*
 * Keeps, for one shop, an in-memory copy of warehouse products, local SKU products and the
 * relations between them. It loads this copy from the database when an instance is created and
 * refreshes it from the remote warehouse and product APIs. CreateInstance hands out one cached
 * instance per ShopId; the constructor starts InitLoadProductList in the background, and
 * DefaultCallBack then recounts the categories. Download, QueryDetail and PageQuery fetch remote
 * data and pass each item through SaveOrUpdateWarehouseProduct or SaveOrUpdateOrder, which persist
 * it and replace it in Datas or Datas1. Changes to RelationDatas are copied onto matching SKUs,
 * and each in-memory update ends in ReCount so the category counts follow the data.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// 货品驱动类
    /// </summary>
    public class WarehouseProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// 存储已经加载过的实例
        /// </summary>
        private static readonly Dictionary<Int64, WarehouseProductBLL> _instance = new Dictionary<Int64, WarehouseProductBLL>();

        /// <summary>
        /// 默认每页显示数量 20条
        /// </summary>
        private static int PageSize = 20;

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop
        {
            // Set once by the constructor; the data access and API objects created there are bound
            // to this shop, so replacing it later does not redirect them.
            get;
            set;
        }

        /// <summary>
        /// Per-shop data access, created in the constructor, used for initial loading and for every
        /// save and database lookup.
        /// </summary>
        private IWarehouseDal warehouseDal;

        /// <summary>
        /// 当前的查询条件
        /// </summary>
        private WarehouseProductCategoryInfo _selectedCagegory;

        /// <summary>
        /// Filled by CreateCategories in the constructor before SelectedCategory is assigned,
        /// because the SelectedCategory setter calls ReCount, which walks this array.
        /// </summary>
        public WarehouseProductCategoryInfo[] Categories
        {
            get;
            private set;
        }

        /// <summary>
        /// Drives both the Filter methods and the Download branch, since Download checks
        /// SelectedCategory.Group to decide whether local products are fetched first.
        /// </summary>
        public WarehouseProductCategoryInfo SelectedCategory
        {
            get
            {
                return _selectedCagegory;
            }
            set
            {
                // Re-assigning the same category does nothing, so no event fires and no recount
                // runs.
                if (_selectedCagegory != value)
                {
                    _selectedCagegory = value;

                    OnPropertyChanged("SelectedCategory");
                    // Raised after PropertyChanged and before ReCount, so handlers see the new
                    // category but still see the counts from before.
                    OnSelectedCategoryChanged();

                    ReCount();
                }
            }
        }

        /// <summary>
        /// The nullable flag is passed in the sender slot of the handler, not as event data; every
        /// call in this class passes null.
        /// </summary>
        protected virtual void OnSelectedCategoryChanged(bool? IsData = null)
        {
            if (SelectedCategoryChanged != null)
            {
                SelectedCategoryChanged(IsData, EventArgs.Empty);
            }
        }

        public event EventHandler<EventArgs> SelectedCategoryChanged;

        private WarehouseProductSearchBLL _searchValue = new WarehouseProductSearchBLL();

        /// <summary>
        /// Replacing the search object triggers ReCount just as a category change does.
        /// </summary>
        public WarehouseProductSearchBLL SearchValue
        {
            get { return _searchValue; }
            set
            {
                if (_searchValue != value)
                {
                    _searchValue = value;

                    OnPropertyChanged("SearchValue");

                    ReCount();
                }
            }
        }

        /// <summary>
        /// 搜索的时候进行过滤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Filter(object item, bool IsSelectedCategory)
        {
            // Null or wrongly typed items are rejected, so a view mixing item types shows only
            // ChoiceWarehouseProduct rows here.
            if (item == null)
                return false;

            var order = item as ChoiceWarehouseProduct;

            if (order == null)
                return false;

            // The category filter always applies; when IsSelectedCategory is true the search
            // filter is skipped, so only the category decides.
            return SelectedCategory.Filter(order) && (IsSelectedCategory || SearchValue.Filter(order));
        }


        /// <summary>
        /// 搜索的时候进行过滤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Filter1(object item, bool IsSelectedCategory)
        {
            // Same rule as Filter, but for ChoiceSkuProduct items, using the category's and
            // search's Filter1 variants.
            if (item == null)
                return false;

            var order = item as ChoiceSkuProduct;

            if (order == null)
                return false;

            return SelectedCategory.Filter1(order) && (IsSelectedCategory || SearchValue.Filter1(order));
        }
        /// <summary>
        /// 事件锁
        /// </summary>
        AutoResetEvent _synsAutoResetEvent = new AutoResetEvent(true);

        /// <summary>
        /// 货品数据集
        /// </summary>
        private ObservableCollection<ChoiceWarehouseProduct> _datas = new ObservableCollection<ChoiceWarehouseProduct>();

        /// <summary>
        /// 本地产品数据集
        /// </summary>
        private ObservableCollection<ChoiceSkuProduct> _datas1 = new ObservableCollection<ChoiceSkuProduct>();

        /// <summary>
        /// 匹配数据集合
        /// </summary>
        private ObservableCollection<ChoiceRelationProduct> _relationDatas = new ObservableCollection<ChoiceRelationProduct>();

        /// <summary>
        /// Remote APIs obtained through EnsureInstance for this shop; warehouseProductApi serves
        /// warehouse products, relations and binding, and _productAPI serves the product list in
        /// Download.
        /// </summary>
        private WarehouseProductApi warehouseProductApi;
        private ProductApi _productAPI;
        private IAliChoiceWarehouseProductLogDAL _aliChoiceWarehouseProductLogDAL;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop"></param>
        private WarehouseProductBLL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            // The shop passed in here is the one all later saves and reads go through.
            warehouseDal = new WarehouseDal(currentShop);
            _aliChoiceWarehouseProductLogDAL = new AliChoiceWarehouseProductLogDAL(currentShop);
            _productAPI = ProductApi.EnsureInstance(currentShop);
            warehouseProductApi = WarehouseProductApi.EnsureInstance(currentShop);
            Categories = WarehouseProductCategoryInfo.CreateCategories();
            // At this point Datas1 and Datas are still empty, so this first ReCount sets every
            // category count to zero.
            SelectedCategory = Categories[0];
            // Shown until DefaultCallBack clears it after the background load ends.
            IsWaiting = true;
            WaitMessage = "正在初始化货品数据，请稍后...";

            // Subscribed before the load starts so that relations added by InitLoadProductList are
            // linked onto the SKUs in Datas1.
            RelationDatas.CollectionChanged += RelationDatasCollectionChanged;

            //异步获取初始化列表
            ThreadProxy.Execute(InitLoadProductList, DefaultCallBack);
        }

        /// <summary>
        /// 保存货品日志
        /// </summary>
        /// <param name="ShopId">店铺编号</param>
        /// <param name="ScItemId">货品ID</param>
        /// <param name="ProductId">产品ID</param>
        /// <param name="OperationalMatters">操作事项</param>
        /// <returns>保存结果</returns>
        public bool LogSave(long ShopId, long ScItemId, long ProductId, string OperationalMatters)
        {
           // Forwards to the log DAL; the result is the DAL's own save result.
           return  _aliChoiceWarehouseProductLogDAL.Save(ShopId,  ScItemId, ProductId, OperationalMatters);
        }

        /// <summary>
        /// Each category gets its count from one query: SKU-based categories count Datas1 and
        /// warehouse-based ones count Datas. A SKU counts as unmatched when it has no warehouse
        /// product or its relation status is Unknown. Example: SKUs with statuses none, Unknown and
        /// ActiveMatch give All a count of 2 and INITIATIVEMATCH a count of 1.
        /// </summary>
        public void ReCount()
        {
            foreach (var item in this.Categories)
            {
                switch (item.CategoryName)
                {
                    case CommercialGoodsType.All:
                        // The null-conditional means a SKU with a warehouse product but no
                        // relation is not counted here, because a null status is not equal to
                        // Unknown.
                        item.Count = Datas1.Where(i => i.WarehouseProduct == null || (i.WarehouseProduct != null && i.RelationProduct?.Bindstatus == ChoiceBindStatus.Unknown)).Count();
                        break;
                    case CommercialGoodsType.ONSELL:
                        // On top of the unmatched rule, the SKU must have SkuSaleStatus set and
                        // its ProductStatus must carry the ONLINE or the PENDING_LAUNCH flag bit.
                        item.Count = Datas1.Where(o => o.SkuSaleStatus).Where(i => i.WarehouseProduct == null || (i.WarehouseProduct != null && i.RelationProduct?.Bindstatus == ChoiceBindStatus.Unknown)).Where(o => (o.ProductStatus & ChoiceOnlineState.ONLINE) == ChoiceOnlineState.ONLINE || (o.ProductStatus & ChoiceOnlineState.PENDING_LAUNCH) == ChoiceOnlineState.PENDING_LAUNCH).Count();
                        break;
                    case CommercialGoodsType.NOTAUDIT:
                        item.Count = Datas1.Where(i => i.WarehouseProduct == null || (i.WarehouseProduct != null && i.RelationProduct?.Bindstatus == ChoiceBindStatus.Unknown)).Count();
                        break;
                    case CommercialGoodsType.NOTEXISTERP:///不存在系统货品代码
                        // Unlike All, this also counts SKUs that have a warehouse product but a
                        // null RelationProduct.
                        item.Count = Datas1.Where(i => i.WarehouseProduct != null && (i.RelationProduct == null || i.RelationProduct?.Bindstatus == ChoiceBindStatus.Unknown)).Count();
                        break;
                    case CommercialGoodsType.INITIATIVEMATCH:
                        item.Count = Datas1.Where(i => i.WarehouseProduct != null && i.RelationProduct?.Bindstatus == ChoiceBindStatus.ActiveMatch).Count();
                        break;
                    case CommercialGoodsType.AUTOMATCH:
                        item.Count = Datas1.Where(i => i.WarehouseProduct != null && i.RelationProduct?.Bindstatus == ChoiceBindStatus.AutomatchCode).Count() ;
                        break;
                    case CommercialGoodsType.NOTSELL:
                        item.Count = Datas1.Where(i => i.WarehouseProduct != null && i.RelationProduct?.Bindstatus == ChoiceBindStatus.ManualMatch).Count();
                        break;
                    case CommercialGoodsType.PRODUCTNAME://产品名称
                        // Counts every SKU, whatever its binding.
                        item.Count = Datas1.Count();
                        break;
                    case CommercialGoodsType.UNFINISHED://未完成
                        // Categories from here on count warehouse products in Datas by
                        // ChoiceWarehouseStatus instead of SKUs.
                        item.Count = Datas.Where(i => i.ChoiceWarehouseStatus == ChoiceWarehouseStatus.Unfinished).Count();
                        break;
                    case CommercialGoodsType.COMPLETEPRODUCT://已完成
                        item.Count = Datas.Where(i => i.ChoiceWarehouseStatus == ChoiceWarehouseStatus.Finished).Count();
                        break;
                    case CommercialGoodsType.NOLINKAGES://无联动
                        item.Count = Datas.Count();
                        break;
                    // Categories not listed keep whatever count they already had.
                    default: break;
                }
            }
        }


        /// <summary>
        /// Mirrors relation changes onto SKUs in Datas1, matched on Skuid and Productid. Only Add
        /// and Remove are handled; any other action leaves the list empty and nothing is changed.
        /// </summary>
        private void RelationDatasCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            List<ChoiceRelationProduct> choiceRelationProducts = new List<ChoiceRelationProduct>();
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Keeps only the ChoiceRelationProduct entries among the added items.
                    choiceRelationProducts = (e.NewItems.SyncRoot as Object[]).OfType<ChoiceRelationProduct>().ToList();
                    break;  
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    choiceRelationProducts= (e.OldItems.SyncRoot as Object[]).OfType<ChoiceRelationProduct>().ToList();
                    break;
            }

            if(choiceRelationProducts.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceRelationProducts)
                {
                    // Relations whose SKU is not loaded in Datas1 are skipped; if several SKUs
                    // share the key, only the first is updated.
                    if (Datas1.FirstOrDefault(o => item.Skuid == o.SkuId && item.Productid == o.ProductId) != null)
                    {
                        switch (e.Action)
                        {
                            case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                                // Links the SKU to the warehouse product in Datas with the same
                                // ScItemId; if that product is not in Datas yet, WarehouseProduct
                                // becomes null while RelationProduct is still set.
                                Datas1.FirstOrDefault(o =>  item.Skuid == o.SkuId && item.Productid == o.ProductId).WarehouseProduct = Datas.FirstOrDefault(i=>i.ScitemId== item.ScItemId);
                                Datas1.FirstOrDefault(o => item.Skuid == o.SkuId && item.Productid == o.ProductId).RelationProduct = item;
                                break;
                            case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                                // Removing a relation clears both links, which moves the SKU back
                                // into the unmatched categories at the next ReCount.
                                Datas1.FirstOrDefault(o => item.Skuid == o.SkuId && item.Productid == o.ProductId).WarehouseProduct = null;
                                Datas1.FirstOrDefault(o => item.Skuid == o.SkuId && item.Productid == o.ProductId).RelationProduct = null;
                                break;
                        }
                    }
                }
            }
        }
               

        /// <summary>
        ///获取实例
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public static WarehouseProductBLL CreateInstance(OnlineShop currentShop)
        {
            // Locking the dictionary lets only one thread build the instance for a shop; later
            // calls with the same ShopId get the same object for as long as the process runs.
            lock (_instance)
            {
                WarehouseProductBLL warehouseProductBLL;

                if (!_instance.TryGetValue(currentShop.ShopId, out warehouseProductBLL))
                {
                    // The constructor starts the background load, so a new instance is returned
                    // while its data is still loading and IsWaiting is true.
                    warehouseProductBLL = new WarehouseProductBLL(currentShop);

                    _instance[currentShop.ShopId] = warehouseProductBLL;
                }

                return warehouseProductBLL;
            }
        }

        #region 初始化
        /// <summary>
        /// Runs off the caller's thread through ThreadProxy. Datas and Datas1 are filled before the
        /// relations are added, because each Add raises RelationDatasCollectionChanged, which looks
        /// up both collections.
        /// </summary>
        private void InitLoadProductList()
        {
            List<ChoiceWarehouseProduct> choiceWarehouseProducts = warehouseDal.GetAllWarehouseProduct();
            // When the database returns nothing usable, the empty collection created with the
            // field is kept.
            if (choiceWarehouseProducts.IsEmptyAndGreaterThanZero())
            {
                Datas = new ObservableCollection<ChoiceWarehouseProduct>(choiceWarehouseProducts);
            }

            List<ChoiceSkuProduct> products = warehouseDal.GetAllProduct();
            if (products.IsEmptyAndGreaterThanZero())
            {
                Datas1 = new ObservableCollection<ChoiceSkuProduct>(products);
            }

            List<ChoiceRelationProduct> choiceRelationProducts = warehouseDal.GetAllRelation();
            if (choiceRelationProducts.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceRelationProducts)
                {
                    // Added one by one so each relation raises its own Add notification and links
                    // its SKU.
                    RelationDatas.Add(item);
                }
            }
            try
            {
                // An exception from DeleteSeven is caught and dropped, so it cannot turn a
                // finished load into an error.
                this._aliChoiceWarehouseProductLogDAL.DeleteSeven();
            }
            catch(Exception)
            {

            }

        }

        /// <summary>
        /// Runs when InitLoadProductList finishes. The wait state is cleared on both paths; on
        /// error the message is shown and the recount and category event are skipped.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            WaitMessage = string.Empty;
            if (result.HasError)
            {
                UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                return;
            }
            ReCount();

            // Raised with a null flag so listeners can re-apply the current category to the data
            // that has just loaded.
            OnSelectedCategoryChanged();
        }
        #endregion 初始化

        #region 分页查询详情
        /// <summary>
        /// 通过货品ID查询详情
        /// </summary>
        /// <param name="scItemId">货品ID</param>
        public void QueryDetail(long scItemId)
        {
            // The API call runs through ThreadProxy; the callback clears the wait state and saves
            // the result only when no error occurred.
            IsWaiting = true;
            WaitMessage = "正在获取货品详情....";
            ThreadProxy.Execute(warehouseProductApi.QueryDetail, scItemId, (result) =>
            {
                IsWaiting = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                    return;
                }
                // If the result is not a ChoiceWarehouseProduct, value is null and is still passed
                // on to the save.
                var value = result.Result as ChoiceWarehouseProduct;

                SaveOrUpdateWarehouseProduct(value);
            });
        }

        /// <summary>
        /// 通过货品ID查询详情
        /// 返回是否完成需要重试
        /// </summary>
        /// <param name="choiceWarehouse">货品</param>
        private bool QueryDetail(ChoiceWarehouseProduct choiceWarehouse)
        {
            // Synchronous detail call used by PageQuery and the Download workers. Exceptions from
            // the API or the save propagate, so the method either returns true or throws.
            var value = warehouseProductApi.QueryDetail(choiceWarehouse.ScitemId);

            // Fields taken from the list item overwrite those of the detail result before saving.
            value.IsHygroscopic = choiceWarehouse.IsHygroscopic;
            value.OriginBoxPackage= choiceWarehouse.OriginBoxPackage;
            if (choiceWarehouse.RelationProducts.IsEmptyAndGreaterThanZero())
            {
                value.RelationProducts = choiceWarehouse.RelationProducts;

                foreach (var item in value.RelationProducts)
                {
                    // Stamps each relation with the item's ScitemId, since the save removes and
                    // re-adds relations by that id.
                    item.ScItemId = choiceWarehouse.ScitemId;
                }
            }
            SaveOrUpdateWarehouseProduct(value);
            return true;
        }
        #endregion 分页查询详情

        #region 分页查询
        /// <summary>
        /// 分页查询方法
        /// </summary>
        public void PageQuery(long scItemId)
        {
            IsWaiting = true;
            WaitMessage = "正在获取货品匹配关系....";
            // Searches by id only: empty strings are passed for the item code and the barcode.
            ThreadProxy.Execute<string, long, string>((code, id, barCode) => PageQuery(code, id, barCode), "", scItemId, "", (result) =>
            {
                IsWaiting = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                    return;
                }
            });
        }

        /// <summary>
        /// 分页查询方法
        /// </summary>
        public void PageQuery(string scItemCode, long? scItemId, string whcBarCode)
        {
            // Only page 1 is requested; the page count returned through out is not used to fetch
            // further pages.
            int PageCount = 1;
            int PageIndex = 1;
            foreach (var item in warehouseProductApi.PageQuery(PageIndex, out PageCount, PageSize, scItemCode, scItemId, whcBarCode))
            {
                QueryDetail(item);
            }
        }
        #endregion 分页查询详情


        #region 执行
        /// <summary>
        /// 所有货品信息
        /// </summary>
        public void Download(GTATask task)
        {
            #region  加载本地货品产品数据
            // Local products are fetched only when the selected category belongs to the
            // ChoiceProductManage group; warehouse products are fetched in every case.
            if (this.SelectedCategory.Group == OrderGroup.ChoiceProductManage)
            {
                task.Title = "开始获取产品信息";
                // The product list is read once per state. A product seen under several states
                // gets all of them combined into OnlineState, as traced below.
                var OnlineStates = new[] { ChoiceOnlineState.UnPublished, ChoiceOnlineState.OnlineProducts, ChoiceOnlineState.Fengxian, ChoiceOnlineState.OFFLINE, ChoiceOnlineState.Schedule };

                // Maps each finished state to the product ids seen under it; a state is added only
                // after all its pages are read.
                Dictionary<ChoiceOnlineState, long[]> productIDInfo = new Dictionary<ChoiceOnlineState, long[]>();
                int SuccessCount = 0;
                foreach (var onlineState in OnlineStates)
                {
                    int recordCount = 0;
                    int PageCount = 1;
                    int PageIndex = 1;
                    var currentPageIndex = 1;
                    var productIds = new List<long>();
                    // PageCount starts at 1 so the first page is always read; after that it is
                    // rebuilt from recordCount on each pass.
                    while (currentPageIndex <= PageCount)
                    {
                        // Each page first checks CheckIsPause, which is where the task can pause.
                        task.CheckIsPause();

                        if (currentPageIndex == 1)
                        {
                            task.Message = string.Format("第1/2步，正在获取“{0}”状态下的产品……", onlineState.GetDisplayName());
                        }

                        var ChoiceProducts = _productAPI.ProductList(currentPageIndex, out recordCount, PageSize, onlineState, null);
                        if (ChoiceProducts.Any())
                        {
                            foreach (var item in ChoiceProducts)
                            {
                                // Example: a product listed under UnPublished and later under
                                // Fengxian has UnPublished recorded in productIDInfo, so on the
                                // second pass it gets UnPublished | Fengxian and is saved again
                                // with both flags.
                                if (productIDInfo.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var pdiif in productIDInfo)
                                    {
                                        if (pdiif.Value.Contains(item.ProductId.GetValueOrDefault()))
                                        {
                                            if (item.OnlineState != null)
                                            {
                                                item.OnlineState = item.OnlineState | pdiif.Key;
                                            }
                                            else
                                            {
                                                item.OnlineState = pdiif.Key;
                                            }
                                        }
                                    }
                                }

                                // The state being read now is always OR'd in, so OnlineState is
                                // never null when SaveOrUpdateLocalProduct reads its Value.
                                if (item.OnlineState != null)
                                {
                                    item.OnlineState = item.OnlineState | onlineState;
                                }
                                else
                                {
                                    item.OnlineState = onlineState;
                                }

                                // PageIndex is incremented once for every product shown, so it
                                // counts products rather than pages.
                                task.Message = string.Format($"第1/2步，正在获取“{onlineState.GetDisplayName()}”状态下的产品……(第{PageIndex++}，共{recordCount}个产品)");
                                SuccessCount++;

                                //保存产品
                                SaveOrUpdateLocalProduct(item);

                                productIds.Add(item.ProductId.Value);
                            }
                        }

                        // Ceiling division: recordCount 45 with PageSize 20 gives (45 + 19) / 20 =
                        // 3 pages; recordCount 0 gives 0, so the loop ends after page 1.
                        PageCount = (recordCount + PageSize - 1) / PageSize;
                        currentPageIndex++;
                    }

                    if (productIds.IsEmptyAndGreaterThanZero())
                    {
                        productIDInfo.Add(onlineState, productIds.ToArray());
                    }
                }



            }
            #endregion 加载本地产品数据


            #region 获取货品信息列表
            task.Title = "开始获取货品信息";
            var PageCount1 = 1;
            var choiceWarehouseProducts = new List<ChoiceWarehouseProduct>();
            // PageCount1 is overwritten through out on every call, so the loop bound grows to the
            // real page count after the first page.
            for (int PageIndex = 1; PageIndex <= PageCount1; PageIndex++)
            {
                // The message shows the number of items collected so far and the current page
                // count.
                task.Message = string.Format("获取货品信息……(第{0}，共{1}个产品)", choiceWarehouseProducts.Count(), PageCount1);
                choiceWarehouseProducts.AddRange(warehouseProductApi.PageQuery(PageIndex, out PageCount1, PageSize, null, null, null));
            }
            #endregion 获取货品信息列表

            #region 查询详情
            task.Title = "开始获取货品信息详情";
            int count = 0;
            // Multitask receives 3 and a snapshot of the collected list; WaitAll blocks until it
            // is done, and the using block disposes it afterwards.
            using (Multitask<ChoiceWarehouseProduct, bool> task1 = new Multitask<ChoiceWarehouseProduct, bool>(3, choiceWarehouseProducts.ToArray(), (choiceWarehouseProduct) =>
            {
                // Once the task is aborted, the remaining items return false without any API call.
                if (task.State == TaskState.Aborted)
                {
                    return false;
                }
                
                var result = QueryDetail(choiceWarehouseProduct);

                task.Message = string.Format("获取货品信息详情……(第{0}，共{1}个产品)", count++, choiceWarehouseProducts.Count());

                return result;
            }))
            {
                task1.WaitAll();
            }
            #endregion 查询详情

            // Reached even if some detail queries were skipped because the task was aborted.
            task.Message = task.Title = "同步完成";
        }

        /// <summary>
        /// 保存或更新
        /// </summary>
        /// <param name="newValue"></param>
        private void SaveOrUpdateWarehouseProduct(ChoiceWarehouseProduct newValue)
        {
            // The AutoResetEvent starts signaled, so the first caller passes. Each WaitOne lets
            // one caller in until the finally block calls Set, which keeps concurrent Download
            // workers from saving at the same time.
            _synsAutoResetEvent.WaitOne();
            try
            {
                // Lookup happens inside the lock, so no other worker changes Datas while it is
                // walked. The in-memory collection is checked first, then the database.
                var existValue = FindNotMergeOrder(newValue.ScitemId);
                if (existValue == null)
                {
                    existValue = warehouseDal.GetProduct(newValue.ScitemId);
                }

                ChoiceWarehouseProduct mWarehouseProduct;
                if (existValue == null)
                {
                    // A product found in neither memory nor the database is saved as given and
                    // becomes the instance kept in memory.
                    warehouseDal.Save(newValue);
                    mWarehouseProduct = newValue;
                }
                else
                {
                    // An existing product keeps its identity: the new values are copied onto it,
                    // so UI bindings to that object stay valid.
                    existValue.Copy(newValue);
                    warehouseDal.Save(existValue);
                    mWarehouseProduct = existValue;
                }

                //清除掉之前存储的关联关系集合
                RelationDatas.RemoveAllForThread(u => u.ScItemId == mWarehouseProduct.ScitemId);


                if (mWarehouseProduct.RelationProducts.IsEmptyAndGreaterThanZero())
                {
                    //批量重新添加
                    foreach (var item in mWarehouseProduct.RelationProducts)
                    {
                        RelationDatas.Add(item);
                    }
                }

                // Inserts or replaces the product in Datas and recounts the categories.
                UpdateOrderForMemory(mWarehouseProduct);
            }
            catch (Exception ex)
            {
                // Any failure is wrapped with the full text of the original exception, and Set in
                // finally still releases the gate.
                throw new Exception($"货品信息保存失败：{ex}");
            }
            finally
            {
                _synsAutoResetEvent.Set();
            }
        }

        /// <summary>
        /// 保存或更新
        /// </summary>
        /// <param name="newValue"></param>
        private void SaveOrUpdateOrder(ChoiceSkuProduct newValue)
        {
            // Looks the SKU up in Datas1 and then in the database before taking the gate, unlike
            // SaveOrUpdateWarehouseProduct.
            var existValue = FindNotMergeOrder(newValue);
            if (existValue == null)
            {
                existValue = warehouseDal.GetProduct(newValue.ProductId, newValue.SkuId);
            }

            _synsAutoResetEvent.WaitOne();
            try
            {
                ChoiceSkuProduct mOrder;
                if (existValue == null)
                {
                    warehouseDal.Save(newValue);
                    mOrder = newValue;
                }
                else
                {
                    existValue.Copy(newValue);
                    warehouseDal.Save(existValue);
                    mOrder = existValue;
                }

                // A SKU saved after its relation already exists gets linked here, because the
                // collection-changed handler only acts when relations are added or removed.
                if (RelationDatas.FirstOrDefault(o =>  o.Skuid == mOrder.SkuId && o.Productid == mOrder.ProductId) != null)
                {
                    var relationData = RelationDatas.FirstOrDefault(o => o.Skuid == mOrder.SkuId && o.Productid == mOrder.ProductId);

                    mOrder.WarehouseProduct = Datas.FirstOrDefault(i => i.ScitemId == relationData.ScItemId);
                    mOrder.RelationProduct = relationData;
                }

                //更新内存
                UpdateOrderForMemory(mOrder);
            }
            catch (Exception ex)
            {
                throw new Exception($"货品信息保存失败：{ex}");
            }
            finally
            {
                _synsAutoResetEvent.Set();
            }
        }

        public void SaveOrUpdateLocalProduct(ChoiceProductInfo item)
        {
            // One ChoiceSkuProduct is built and saved per SKU entry; when
            // IsEmptyAndGreaterThanZero does not hold, nothing is saved.
            if (item.SkuPriceList.IsEmptyAndGreaterThanZero())
            {
                var choiceSkuProducts = new List<ChoiceSkuProduct>();

                foreach (var sku in item.SkuPriceList)
                {
                    #region 拼接产品
                    // Product-level fields are repeated on every SKU. A null ProductId becomes 0,
                    // and SkuImg is the first non-blank custom image URI among the SKU's
                    // properties, or null.
                    var choiceSkuProduct = new ChoiceSkuProduct()
                    {
                        ProductAudit = item.AuditStatus,
                        ProductId = item.ProductId.GetValueOrDefault(),
                        ProductImg = item.Image,
                        ProductStatus = item.OnlineState.Value,
                        ProductTitle = item.Subject,
                        SkuCode = sku.SkuCode,
                        SkuId = sku.SkuId,
                        SkuImg = sku.SkuPropertyList.FirstOrDefault(o => !string.IsNullOrWhiteSpace(o.CustomImage?.ImageUri))?.CustomImage?.ImageUri,
                        SkuSaleStatus = sku.IsStatus,
                        Variation = sku.PricePropertsy
                    };
                    choiceSkuProducts.Add(choiceSkuProduct);
                    #endregion 拼接产品

                    // Each SKU is saved as soon as it is built, so a failure part way leaves the
                    // earlier SKUs of the product saved.
                    SaveOrUpdateOrder(choiceSkuProduct);
                }
            }
        }
        #endregion 执行

        #region 是否相同
        /// <summary>
        /// 订单集合
        /// </summary>
        public ObservableCollection<ChoiceWarehouseProduct> Datas
        {
            // Replacing the collection raises PropertyChanged; changes inside it rely on the
            // collection's own notifications.
            get
            {
                return _datas;
            }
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
        /// 产品集合
        /// </summary>
        public ObservableCollection<ChoiceSkuProduct> Datas1
        {
            get
            {
                return _datas1;
            }
            set
            {
                if (_datas1 != value)
                {
                    _datas1 = value;

                    OnPropertyChanged("Datas1");
                }
            }
        }


        /// <summary>
        /// 关联数据集合
        /// </summary>
        public ObservableCollection<ChoiceRelationProduct> RelationDatas
        {
            get
            {
                return _relationDatas;
            }
            set
            {
                if (_relationDatas != value)
                {
                    _relationDatas = value;

                    OnPropertyChanged("RelationDatas");
                }
            }
        }

        /// <summary>
        /// 根据货品ID查找内部订单，如果不存在则返回空值
        /// </summary>
        /// <param name="ScitemId"></param>
        /// <returns></returns>
        public ChoiceWarehouseProduct FindNotMergeOrder(long ScitemId)
        {
            // Linear scan returning the first match by ScitemId, or null when Datas is null or
            // nothing matches.
            if (Datas != null)
            {
                foreach (var item in Datas)
                {
                    if (item.ScitemId == ScitemId)
                    {
                        return item;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 查找不合并的订单
        /// </summary>
        /// <param name="choiceSkuProduct"></param>
        /// <returns></returns>
        public ChoiceSkuProduct FindNotMergeOrder(ChoiceSkuProduct choiceSkuProduct)
        {
            // Matches on both SkuId and ProductId; null when Datas1 is null or nothing matches.
            if (Datas1 != null)
            {
                foreach (var item in Datas1)
                {
                    if (item.SkuId == choiceSkuProduct.SkuId && item.ProductId == choiceSkuProduct.ProductId)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 判断两个订单是否相同
        /// </summary>
        /// <param name="order1"></param>
        /// <param name="order2"></param>
        /// <returns></returns>
        private static bool Compare(ChoiceWarehouseProduct order1, ChoiceWarehouseProduct order2)
        {
            // Two nulls do not count as equal, so a null item never replaces an entry.
            if (order1 == null || order2 == null)
            {
                return false;
            }

            return order1.ScitemId == order2.ScitemId;
        }

        /// <summary>
        /// 判断两个产品是否相同
        /// </summary>
        /// <param name="order1"></param>
        /// <param name="order2"></param>
        /// <returns></returns>
        private static bool Compare(ChoiceSkuProduct order1, ChoiceSkuProduct order2)
        {
            // SKU identity is the pair SkuId and ProductId, matching FindNotMergeOrder and the
            // relation lookups.
            if (order1 == null || order2 == null)
            {
                return false;
            }

            return order1.SkuId == order2.SkuId && order1.ProductId == order2.ProductId;
        }

        /// <summary>
        /// 更新订单
        /// </summary>
        /// <param name="item"></param>
        private void UpdateOrderForMemory(ChoiceWarehouseProduct item)
        {
            if (Datas != null)
            {
                // Compare decides which entry is treated as the same item.
                Datas.InsertOrReplaceForThread(item, Compare);
            }

            // Runs once for every saved item, so a large download recounts all categories after
            // each save.
            ReCount();
        }

        /// <summary>
        /// 更新产品
        /// </summary>
        /// <param name="item"></param>
        private void UpdateOrderForMemory(ChoiceSkuProduct item)
        {
            if (Datas1 != null)
            {
                Datas1.InsertOrReplaceForThread(item, Compare);
            }

            ReCount();
        }
        #endregion 是否相同

        #region 属性
        /// <summary>
        /// 当前是否正在获取数据
        /// </summary>
        private bool _isWaiting;

        /// <summary>
        /// 获取数据时，提示的文字
        /// </summary>
        private string _waitMessage;

        /// <summary>
        /// 是否正在获取数据
        /// </summary>
        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
            set
            {
                // Notifies only on a real change, so setting the same value again raises no
                // PropertyChanged.
                if (_isWaiting != value)
                {
                    _isWaiting = value;

                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        /// <summary>
        /// 获取数据时，提示的文字
        /// </summary>
        public string WaitMessage
        {
            get
            {
                return _waitMessage;
            }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;

                    OnPropertyChanged("WaitMessage");
                }
            }
        }
        #endregion 属性

        #region 更新货品
        public bool Update(ChoiceWarehouseProduct product)
        {
            // A product whose Error text is not blank is rejected with that text before any remote
            // call.
            if (!string.IsNullOrWhiteSpace(product.Error))
            {
                throw new Exception(product.Error);
            }
            return warehouseProductApi.Update(product);
        }
        #endregion 更新货品

        #region 绑定/取消绑定
        public bool Bind(long itemId, long skuId, long scItemId)
        {
            // Passes straight to the API; RelationDatas is not changed here, so local bindings
            // change only after a later detail query or download.
            return warehouseProductApi.Bind(itemId, skuId, scItemId);
        }
        public bool UnBind(long itemId, long skuId, long scItemId)
        {
            return warehouseProductApi.UnBind(itemId, skuId, scItemId);
        }
        #endregion
    }
}
