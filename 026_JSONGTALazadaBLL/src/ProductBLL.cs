using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Web;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using HtmlAgilityPack;
using System.Collections.ObjectModel;
using JSON.GTA.Tasks;
using System.Windows;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData.AIMapping;
using System.Collections.Specialized;
using System.Threading;
using System.Net;
using System.Text.RegularExpressions;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Lazada.BLL
{
    public class ProductBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// One ProductBLL per shop, keyed by ShopId. CreateInstance fills it under a lock on this
        /// dictionary, so callers asking for the same shop receive the same object and share its
        /// Datas list, flags and background work.
        /// </summary>
        private static readonly Dictionary<long, ProductBLL> _instance = new Dictionary<long, ProductBLL>();
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Custom accessors store handlers in the backing delegate _propertyChanged, which
        /// OnPropertyChanged invokes. The field is marked NonSerialized, so attached handlers are
        /// not carried along if the object is serialized.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name for data bindings. It does nothing when no
        /// handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private readonly IProductDAL _productDAL;
        private readonly ProductAPI _productAPI;
        public readonly ProductCategoryBLL _productCategoryBLL;
        private readonly VideoBLL _videoBLL = null;
        /// <summary>
        /// Page size for the paged product download. download advances its offset by this amount
        /// per request, so offsets run 0, 10, 20 and so on until a page comes back empty.
        /// </summary>
        private const int PageSize = 10;
        /// <summary>
        /// Root folder for this shop's local product images. GetProductImagePath appends a
        /// product's ProductIdentity, so each product owns one subfolder under it.
        /// </summary>
        private readonly string _imageRootPath;
        /// <summary>
        /// CSS class put on description img tags whose image failed validation. ValidationDefailImg
        /// adds it, together with a title holding the reason, and removes both once the image
        /// passes again.
        /// </summary>
        private const string DetailUploadFailClassName = "ImageUploadFail";
        /// <summary>
        /// SeqId of the manual mark that flags products whose subject duplicates another product's.
        /// SelectRepeatProducts and BatchRemoveRepeatMark add and strip marks by this id.
        /// </summary>
        private const int RepeatMarkSeqId = 8;

        #region 搜索
        private ProductSearchItem _searchRoot;
        private SearchItem _selectedSearchItem;
        /// <summary>
        /// Numeric keys parsed by Search. Filter matches them against both the local ProLocalId and
        /// the online ProductId.
        /// </summary>
        private long[] _searchIds;
        /// <summary>
        /// Keys from the last non-blank search. Filter matches them as case-insensitive substrings
        /// of the subject and the SKU.
        /// </summary>
        private string[] _searchKeys;
        /// <summary>
        /// True while a non-blank text search is active. Search is the only place that sets or
        /// clears it.
        /// </summary>
        private bool _hasSearch;

        /// <summary>
        /// Predicate for a collection view over Datas. A product passes when the selected search
        /// node accepts it (or no node is selected) and either no text search is active or one key
        /// matches. Example: after Search("123 shoe", false) the keys are "123" and "shoe" and the
        /// ids hold 123, so a product with ProLocalId 123 passes, and so does one whose subject is
        /// "Red Shoe". Any object that is not a LazadaProductSimply fails.
        /// </summary>
        public bool Filter(object value)
        {
            if (value is LazadaProductSimply product)
            {
                if (SelectedSearchItem == null||SelectedSearchItem.Filter(product))
                {
                    if (HasSearch)
                    {
                        // Id matches are checked first. A key that parsed as a number still takes
                        // part in the substring loop below, so "123" also matches subjects or SKUs
                        // that contain those digits.
                        if (_searchIds != null)
                        {
                            if (_searchIds.Contains(product.ProLocalId) || (product.ProductId.HasValue && _searchIds.Contains(product.ProductId.Value)))
                            {
                                return true;
                            }
                        }

                        foreach (var key in _searchKeys)
                        {
                            if (product.Subject != null && product.Subject.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                return true;
                            }

                            if (product.Sku != null && product.Sku.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Filter(object) does its own matching and does not reach this overload, which accepts
        /// every product.
        /// </summary>
        public virtual bool Filter(LazadaProductSimply value)
        {
            return true;
        }

        public event EventHandler LoadedProducts;

        private void OnLoadedProducts()
        {
            if (LoadedProducts != null)
                LoadedProducts(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the search tree's per-node counters in step with Datas without recounting
        /// everything: removed items are subtracted and added items counted. Move and Replace
        /// subtract the old items and then add the new ones, so a move nets to zero. Reset and any
        /// other action fall back to IninCount, which clears and recounts. The event is re-raised
        /// to this class's own CollectionChanged subscribers only after the counts are updated.
        /// </summary>
        private void SummaryProducts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CountBatchCalc(e.NewItems, true);

                    break;
                case NotifyCollectionChangedAction.Remove:
                    CountBatchCalc(e.OldItems, false);

                    break;
                case NotifyCollectionChangedAction.Move:
                    CountBatchCalc(e.OldItems, false);
                    CountBatchCalc(e.NewItems, true);

                    break;
                case NotifyCollectionChangedAction.Replace:
                    CountBatchCalc(e.OldItems, false);
                    CountBatchCalc(e.NewItems, true);

                    break;
                default:
                    IninCount();

                    break;
            }

            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }



        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;

        /// <summary>
        /// Full recount: clears every counter in the search tree, then counts each item of Datas.
        /// CountBatchCalc ignores a null list, so this is harmless before Datas is loaded.
        /// </summary>
        private void IninCount()
        {
            SearchRoot.CountClear();

            CountBatchCalc(Datas);
        }

        private void CountBatchCalc(IEnumerable items, bool isAdd = true)
        {
            CountBatchCalc(SearchRoot, items, isAdd);
        }

        /// <summary>
        /// Passes each item to the node's CountCalc, with isAdd choosing add or subtract. Items
        /// that are not LazadaProductSimply reach CountCalc as null.
        /// </summary>
        private void CountBatchCalc(SearchItem searchItem, IEnumerable items, bool isAdd = true)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    searchItem.CountCalc(item as LazadaProductSimply, isAdd);
                }
            }
        }

        /// <summary>
        /// Builds a fresh search tree for the shop and preselects a fixed child node. Assigning
        /// SelectedSearchItem also clears any text search and raises Refresh, so the first view
        /// already shows the filtered list.
        /// </summary>
        private void InitSearchRoot(OnlineShop currentShop)
        {
            _searchRoot = ProductSearchItem.CreateRootSearchItem(currentShop);
            SelectedSearchItem = _searchRoot.ChildNodes[2].ChildNodes[0];
        }

        public ProductSearchItem SearchRoot
        {
            get
            {
                return _searchRoot;
            }
        }

        public SearchItem SelectedSearchItem
        {
            get
            {
                return _selectedSearchItem;
            }
            // A null value leaves the current node in place, but the text search is still cleared
            // through Search(string.Empty, false), and both Refresh and PropertyChanged fire.
            // Changing the node therefore always drops the typed search.
            set
            {
                if (value != null)
                {
                    _selectedSearchItem = value;

                    if (!_selectedSearchItem.IsSelected)
                    {
                        _selectedSearchItem.IsSelected = true;
                    }
                }

                Search(string.Empty, false);

                OnPropertyChanged("SelectedSearchItem");
            }
        }

        public bool HasSearch
        {
            get
            {
                return _hasSearch;
            }
        }

        /// <summary>
        /// Parses the search text into keys and numeric ids, then raises Refresh so views re-run
        /// Filter. With isSingle the whole trimmed text is one key; otherwise it is split on
        /// spaces, ASCII commas and full-width commas, dropping empty pieces, so "A1, B2，C3" gives
        /// three keys. Blank text only clears HasSearch; the old keys stay, but Filter no longer
        /// reads them.
        /// </summary>
        public void Search(string searchText, bool isSingle)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                if (isSingle)
                {
                    _searchKeys = new string[] { searchText.Trim() };
                }
                else
                {
                    _searchKeys = searchText.Split(new char[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                }

                var ids = new List<long>();
                foreach (var key in _searchKeys)
                {
                    long id;
                    // Each key that parses as a long also becomes an id, for example "00123"
                    // becomes 123. The key itself stays in _searchKeys for text matching.
                    if (long.TryParse(key.Trim(), out id))
                    {
                        ids.Add(id);
                    }
                }

                _searchIds = ids.ToArray();
                _hasSearch = true;
            }
            else
            {
                _hasSearch = false;
            }

            OnRefresh();
        }

        public event EventHandler Refresh;

        /// <summary>
        /// Tells views to re-apply their filter. Every Search call raises it, including the one
        /// made when the search node changes.
        /// </summary>
        protected void OnRefresh()
        {
            if (Refresh != null)
                Refresh(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Returns the cached instance for the shop's ShopId, or builds and caches one. The
        /// constructor runs inside the lock and hands the loading to ThreadProxy.Execute, so later
        /// calls for the same shop get this object even while its list is still loading.
        /// </summary>
        public static ProductBLL CreateInstance(OnlineShop currentShop)
        {
            lock (_instance)
            {
                ProductBLL result;
                if (!_instance.TryGetValue(currentShop.ShopId, out result))
                {
                    result = new ProductBLL(currentShop);
                    _instance[currentShop.ShopId] = result;
                }

                return result;
            }
        }

        public OnlineShop CurrentShop { get; private set; }

        private ObservableCollection<LazadaProductCategory> _usedProductCategoryList;
        /// <summary>
        /// Categories used by at least one loaded product, rebuilt in DefaultCallBack after
        /// loading. A change is announced only when a different collection instance is assigned.
        /// </summary>
        public ObservableCollection<LazadaProductCategory> UsedProductCategoryList
        {
            get { return _usedProductCategoryList; }
            set
            {
                if (this._usedProductCategoryList != value)
                {
                    this._usedProductCategoryList = value;
                    OnPropertyChanged("UsedProductCategoryList");
                }
            }
        }

        private ObservableCollection<LazadaProductSimply> _datas;
        public ObservableCollection<LazadaProductSimply> Datas
        {
            get
            {
                return _datas;
            }
            // Assigning a new collection recounts the search tree and subscribes the counter
            // handler to that collection. Assigning the same instance again does nothing.
            set
            {
                if (_datas != value)
                {
                    _datas = value;
                    OnPropertyChanged("Datas");

                    IninCount();

                    Datas.CollectionChanged += SummaryProducts_CollectionChanged;
                }
            }
        }
        private bool _isWaiting;
        /// <summary>
        /// Busy flag for the UI. The constructor sets it before loading starts and DefaultCallBack
        /// clears it.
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
                }
            }
        }
        private string _waitMessage;
        /// <summary>
        /// Status text shown while busy. Loading, deletion and batch image editing write progress
        /// here, and DefaultCallBack clears it.
        /// </summary>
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
        /// <summary>
        /// Guards DownloadProduct against a second full sync. It is set when the task is queued and
        /// cleared by Task_TaskCompleted.
        /// </summary>
        private bool IsDownloadProductIng = false;
        /// <summary>
        /// Products fetched by the last full sync. downloadALL resets it, download fills it, and
        /// DowmloadProductMarks then reads it to pull each product's marks from the server.
        /// </summary>
        private List<LazadaProduct> productInfos;
        /// <summary>
        /// Wires the store, the API and the category layer for the shop, marks the object busy,
        /// builds the search tree, then loads the products through ThreadProxy.Execute, with
        /// DefaultCallBack completing the load. IsWaiting and WaitMessage are set before loading
        /// starts, so bindings see the busy state at once.
        /// </summary>
        private ProductBLL(OnlineShop currentShop)
        {
            _productDAL = DALFactory.EnsureInstance.CreateProductDAL(currentShop);
            _productAPI = ProductAPI.Current;
            _productCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
            CurrentShop = currentShop;
            IsWaiting = true;
            _imageRootPath = currentShop.GetPlatformImagePath();
            WaitMessage = "正在初始化产品数据，请稍后...";
            InitSearchRoot(CurrentShop);

            LoadedProducts += ProductBLL_LoadedProducts;
            // InitLoadProductList assigns Datas, and the Datas setter itself recounts and
            // subscribes to collection changes.
            JSON.GTA.Utilities.ThreadProxy.Execute(InitLoadProductList, DefaultCallBack);
            LoadedProducts -= ProductBLL_LoadedProducts;
            _videoBLL = new VideoBLL(currentShop);
        }

        /// <summary>
        /// Polling loop that never returns, so the caller must give it its own thread. Every 120000
        /// ms (two minutes) it takes the products in LocalReleaseing, reloads each from the store
        /// and asks the API for the product by the first SKU's SellerSku. If the product is found
        /// it gets its ProductId and AlreadyRelease; if it is not found and PubLishTime is more
        /// than a day old, it becomes LocalReleaseError. Example: published 09:00 Monday and still
        /// missing at a 09:02 Tuesday poll, the product is set to the error status.
        /// </summary>
        public void RefreshProduct()
        {
            while (true)
            {
                if (Datas != null && Datas.IsEmptyAndGreaterThanZero())
                {
                    // The ToArray snapshot lets the loop below save products, which replaces items
                    // in Datas, without iterating the live collection.
                    var products = Datas.Where(s => s.LocalStatus == ProductLocalStatus.LocalReleaseing).ToArray();
                    if (products.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in products)
                        {
                            var latestPro = _productDAL.GetOneProduct(item.ProLocalId,
                                JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray());

                            LazadaProduct onlineProduct = null;

                            try
                            {
                                // A failed lookup is handled like "not found" and leaves
                                // onlineProduct null.
                                onlineProduct = _productAPI.GetProductItem(CurrentShop, 0, latestPro.SkuPrices[0].SellerSku);
                            }
                            catch (Exception ex)
                            {
                            }

                            if (onlineProduct != null)
                            {
                                latestPro.ProductId = onlineProduct.ProductId;
                                latestPro.ErrorMessage = string.Empty;
                                latestPro.LocalStatus = ProductLocalStatus.AlreadyRelease;
                                SaveOrUpdateLocalProduct(latestPro);
                            }
                            else if (latestPro.LocalStatus == ProductLocalStatus.LocalReleaseing)
                            {
                                // One-day grace period: only a product whose publishing started
                                // more than 24 hours ago turns into an error while still missing
                                // online. Younger ones stay in LocalReleaseing for the next poll,
                                // and a null PubLishTime never times out.
                                if (latestPro.PubLishTime != null && latestPro.PubLishTime < DateTime.Now.AddDays(-1))
                                {
                                    latestPro.LocalStatus = ProductLocalStatus.LocalReleaseError;
                                    latestPro.ErrorMessage = "发布失败，请到LAZADA后台查看详情";
                                    SaveOrUpdateLocalProduct(latestPro);
                                }
                            }
                        }
                    }
                }

                Thread.Sleep(120000);
            }
        }

        /// <summary>
        /// Completes the initial load. It clears the busy state, then, on error, shows the message
        /// and leaves an empty Datas so the UI still has a list to bind. Otherwise it builds
        /// UsedProductCategoryList from the distinct CategoryIds in Datas and starts the
        /// duplicate-subject scan through ThreadProxy.Execute.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            WaitMessage = string.Empty;

            if (result.HasError)
            {
                Datas = new ObservableCollection<LazadaProductSimply>();
                UserInterfaceFactory.Message.ShowMessage(result.Error.Message);

            }
            else
            {
                #region 统计产品类目
                var used = Datas.Select(p => p.CategoryId).Distinct();
                var cate = used != null ? used.ToArray() : null;
                var products = _productCategoryBLL.SelectCategory(cate);
                UsedProductCategoryList = new ObservableCollection<LazadaProductCategory>(products);
                #endregion

                JSON.GTA.Utilities.ThreadProxy.Execute(SelectRepeatProducts);
            }
        }

        /// <summary>
        /// Recounts the search tree and subscribes to the current Datas. The constructor attaches
        /// this handler to LoadedProducts only around the ThreadProxy.Execute call.
        /// </summary>
        private void ProductBLL_LoadedProducts(object sender, EventArgs e)
        {
            if (Datas != null)
            {
                IninCount();

                Datas.CollectionChanged += SummaryProducts_CollectionChanged;
            }
        }

        /// <summary>
        /// Loading step run from the constructor. It refreshes the system category cache only when
        /// none exists yet, showing that in WaitMessage, then reads all product summaries with the
        /// current mark definitions into a new Datas. After that it ensures the shop's default
        /// watermark template and loads the cascading category data.
        /// </summary>
        private void InitLoadProductList()
        {
            //刷新系统类目缓存
            if (!_productCategoryBLL.CheckIsExistCagetory())
            {
                WaitMessage = "正在初始化加载系统类目，请稍后...";
                _productCategoryBLL.refreshCategory();
            }

            var datas =
                _productDAL.GetAllProductSimplys(JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray());

            Datas = new ObservableCollection<LazadaProductSimply>(datas);
            JSON.GTA.BLL.WatermarkTemplateDefaultBLL.EnsureInstance(CurrentShop);

            //类目加载
            CarcasCadeBLL.CreateInstance().CategoryLoading(CurrentShop);
        }

        /// <summary>
        /// Loads the full product for a local id with the current mark definitions and attaches the
        /// capture mapping model read from that product's mapping file. A null from the store is
        /// returned as is, without a mapping lookup.
        /// </summary>
        public LazadaProduct QureyLocalProductById(int localID)
        {
            var localProduct = _productDAL.GetOneProduct(localID,
                JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray());
            if (localProduct != null)
            {
                localProduct.CaptureMappingInfo = CaptureMappingFileBLL.GetMappingModel(CurrentShop, localID);
            }

            return localProduct;
        }

        /// <summary>
        /// Queues a full sync task for the shop unless one is already running; in that case it
        /// shows a message and returns null. isCover decides whether existing local products are
        /// overwritten or only get their online status, and status narrows the sync to one online
        /// state, with Empty (the default) meaning all.
        /// </summary>
        public GTATask DownloadProduct(bool isCover, ProductOnlineStatus? status = ProductOnlineStatus.Empty)
        {
            if (!IsDownloadProductIng)
            {
                IsDownloadProductIng = true;
                var task = new GTATask(
                    string.Format(Lang.SyncAllProducts, CurrentShop), downloadALL,
                    true, true, isCover, status);
                TaskEngine.AddTask(task);

                task.TaskCompleted += Task_TaskCompleted;

                return task;
            }
            else
            {
                UserInterfaceFactory.Message.ShowMessage("正在同步产品，不可重复操作！");
                return null;
            }
        }

        private void Task_TaskCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            IsDownloadProductIng = false;
        }

        /// <summary>
        /// Task body of a full sync. status maps to the API filter word; Empty and any unmapped
        /// value mean "all", which runs two passes, "all" and then "deleted", each starting from
        /// offset 0. Afterwards it queues the server-mark sync, re-fetches products of the chosen
        /// status that the pages did not return, writes the summary message and rescans duplicates.
        /// </summary>
        private void downloadALL(bool isCover, ProductOnlineStatus status, GTATask task)
        {
            productInfos = new List<LazadaProduct>();
            var offest = 0;

            var failureIdList = new List<long>();
            var successIdList = new List<long>();

            var refetchFailureIdList = new List<long>();
            var refetchSuccessIdList = new List<long>();

            var successCount = 0;
            var filter = "all";

            switch (status)
            {
                case ProductOnlineStatus.Live:
                    filter = "live";

                    break;
                case ProductOnlineStatus.Inactive:
                    filter = "inactive";

                    break;
                case ProductOnlineStatus.Pending:
                    filter = "pending";

                    break;
                case ProductOnlineStatus.Rejected:
                    filter = "rejected";

                    break;
                case ProductOnlineStatus.Deleted:
                    filter = "deleted";

                    break;

            }
            if (filter == "all")
            {

                // successIdList is shared by both passes, so a product saved in the first pass is
                // skipped in the second. Example: if "all" saves ids 1, 2 and 3 and "deleted"
                // returns 3 and 4, only 4 is saved in the second pass.
                var filters = new List<string> { "all", "deleted" };
                foreach (var itemF in filters)
                {
                    offest = 0;
                    download(isCover, task, ref offest, failureIdList, successIdList, ref successCount, itemF);
                }
            }
            else
            {
                download(isCover, task, ref offest, failureIdList, successIdList, ref successCount, filter);
            }


            // Failed ids are joined with commas and appended to the final message only when there
            // are any.
            var failureMsg = failureIdList.Any() ? " 失败产品ID：" + string.Join(",", failureIdList) : string.Empty;

            DowmloadProductMarkTasks();

            // The two refetch lists start empty here and are filled by UpdateStatusProductId.
            // Their combined size is reported as the update count in the final message.
            UpdateStatusProductId(status, successIdList, failureIdList, refetchFailureIdList, refetchSuccessIdList);

            task.Message = string.Format("产品同步完成...成功数量：{0} 失败数量：{1}{2} 更新数量:{3}", successCount, failureIdList.Count,
                   failureMsg, refetchFailureIdList.Count + refetchSuccessIdList.Count);

            JSON.GTA.Utilities.ThreadProxy.Execute(SelectRepeatProducts);

        }

        /// <summary>
        /// For a specific status, finds local products still showing that status whose ProductId
        /// was neither saved nor failed in this sync (a null id counts as 0), and re-fetches each
        /// from the API with overwrite. A fetch error whose message contains "E207: SKU not exist"
        /// removes that row from Datas; the store row is not touched here. Every fetch error counts
        /// as a refetch failure, and status Empty skips all of this.
        /// </summary>
        private void UpdateStatusProductId(ProductOnlineStatus status, List<long> failureIdList, List<long> successIdList,
            List<long> refetchFailureIdList, List<long> refetchSuccessIdList)
        {
            if (status != ProductOnlineStatus.Empty)
            {
                var productIds = Datas.Where(i => i.OnlineStatus == status).Select(o => o.ProductId).ToList().Where(p => !failureIdList.Contains((p ?? 0)) && !successIdList.Contains((p ?? 0)));
                if (productIds.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in productIds)
                    {
                        if (item != null)
                        {
                            try
                            {
                                var proInfo = _productAPI.GetProductItem(CurrentShop, (long)item, "");
                                SaveOrUpdateLocalProduct(proInfo, true, false);
                                refetchSuccessIdList.Add((long)item);
                            }
                            catch (Exception e)
                            {
                                if (e.Message.Contains("E207: SKU not exist"))
                                {
                                    var delPor = Datas.FirstOrDefault(i => i.OnlineStatus == status && i.ProductId == item);
                                    if (delPor != null)
                                    {
                                        Datas.RemoveForThread(delPor);
                                    }
                                }
                                refetchFailureIdList.Add((long)item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pages through the API with the given filter, PageSize items at a time, advancing the
        /// caller's offset through ref so that each page starts after the last. The loop ends only
        /// on a null or empty page. Each product is recorded in productInfos, saved (overwriting
        /// when isCover) and counted; a failure on one product records its id, 0 when it has none,
        /// and moves on.
        /// </summary>
        private void download(bool isCover, GTATask task, ref int offest, List<long> failureIdList, List<long> successIdList, ref int successCount, string filter)
        {
            while (true)
            {
                var proInfos = _productAPI.GetProductInfos(CurrentShop, offest, PageSize, null, null,
                    filter); //filter: all,live,inactive,pending,rejected,deleted
                if (proInfos == null || !proInfos.Any())
                    break;

                offest += PageSize;

                foreach (var proInfo in proInfos)
                {
                    try
                    {
                        // Skips products already saved earlier in this sync, which matters for the
                        // second "deleted" pass. A product without ProductId is checked as 0.
                        if (successIdList.Contains(proInfo.ProductId ?? 0))
                        {
                            continue;
                        }

                        productInfos.Add(proInfo);
                        SaveOrUpdateLocalProduct(proInfo, isCover, false);
                        // The duplicate scan after each single save keeps duplicate marks current
                        // while the sync runs. It scans the whole list on every call.
                        this.SelectRepeatProducts();

                        successCount++;
                        successIdList.Add(proInfo.ProductId ?? 0);
                    }
                    catch (Exception ex)
                    {
                        failureIdList.Add(proInfo.ProductId ?? 0);
                    }

                    // The task can pause between products, and its message shows the running
                    // counts.
                    task.CheckIsPause();
                    task.Message = string.Format("正在同步产品,成功数量：{0} 失败数量：{1}", successCount, failureIdList.Count);
                }
            }
        }

        /// <summary>
        /// Re-fetches each given online product and saves it over the local copy, collecting
        /// exception messages instead of stopping. Progress uses the id's position in the array, so
        /// a repeated id shows the position of its first occurrence. The final message gives
        /// totals; for example, 5 ids with 2 failures reports 3 successes and lists both reasons on
        /// separate lines.
        /// </summary>
        public void DownloadByProductIds(long[] productIds, GTATask task)
        {
            if (productIds != null)
            {
                var failureReason = new List<string>();
                foreach (var productId in productIds)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        task.Message =
                            string.Format("当前进度{0}/{1},同步产品{2}", productIds.IndexOf(productId) + 1, productIds.Length,
                                productId);
                    }

                    try
                    {
                        var product = _productAPI.GetProductItem(CurrentShop, productId, "");
                        SaveOrUpdateLocalProduct(product, true, false);
                    }
                    catch (Exception e)
                    {
                        failureReason.Add(e.Message);
                    }
                }

                if (failureReason.Count < 1)
                {
                    task.Message = "同步完成";
                }
                else
                {
                    task.Message =
                        string.Format("同步执行完成，同步产品数量[{0}] 成功[{1}]/失败[{2}]{3}失败详情:{4}{5}", productIds.Length,
                            productIds.Length - failureReason.Count, failureReason.Count, Environment.NewLine, Environment.NewLine,
                            string.Join(Environment.NewLine, failureReason));
                }
            }
        }


        /// <summary>
        /// Like DownloadByProductIds but works from summaries. Rows without a ProductId are skipped
        /// and count as neither success nor failure. A failure records the ProductId, and the final
        /// message lists those ids after a line break.
        /// </summary>
        public void DownloadSelectProductByProSimply(LazadaProductSimply[] proSimples, GTATask task)
        {
            if (proSimples != null)
            {
                var failureReason = new List<long>();

                foreach (var item in proSimples)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        task.Message =
                            string.Format("同步产品" + item.Subject);
                    }

                    try
                    {
                        if (item.ProductId.HasValue)
                        {
                            var product = _productAPI.GetProductItem(CurrentShop, item.ProductId.Value, "");
                            SaveOrUpdateLocalProduct(product, true, false);
                        }
                    }
                    catch
                    {
                        if (item.ProductId.HasValue)
                        {
                            failureReason.Add(item.ProductId.Value);
                        }
                    }
                }

                string failureMsg;
                if (failureReason.Any())
                {
                    failureMsg = (Environment.NewLine + "失败产品ID：" + string.Join(",", failureReason));
                }
                else
                {
                    failureMsg = string.Empty;
                }
                task.Message = string.Format("同步完成 失败{0}个 {1}", failureReason.Count, failureMsg);
            }
        }

        /// <summary>
        /// Keeps a capture mapping file only for a product that is stored locally (LocalId above
        /// 0), not yet online, and carrying mapping info. In every other case the product's mapping
        /// info is cleared and any file for its LocalId is deleted. Example: once a published
        /// product has a ProductId, its next save removes the mapping file.
        /// </summary>
        public void SaveMappingFile(OnlineShop shop, LazadaProduct product)
        {
            if (product.LocalId > 0)
            {
                if (!product.ProductId.HasValue && product.CaptureMappingInfo != null)
                {
                    CaptureMappingFileBLL.SaveMappingFile(shop, product.LocalId, product.CaptureMappingInfo);
                    return;
                }
            }

            product.CaptureMappingInfo = null;
            CaptureMappingFileBLL.DeleteMappingFile(shop, product.LocalId);
        }

        /// <summary>
        /// 保存本地产品
        /// </summary>
        private bool SaveOrUpdateLocalProduct(LazadaProduct product, bool isCover = true, bool isDownloadImg = false)
        {
            // Central save used by downloads, edits, publishing and drafts. It fills CategoryName,
            // finds the matching in-memory row, assigns a ProductIdentity, localises images, then
            // writes to the store and mirrors the result into Datas, and finally starts
            // retrieveProduct's diagnosis. An exception anywhere in these steps is rethrown to the
            // caller.
            try
            {
                var cate = _productCategoryBLL.SelectCategory(new long[] { product.CategoryId })?.FirstOrDefault();
                if (cate != null)
                {
                    product.CategoryName = cate.CategoryName;
                }
                else
                {
                    // A category missing from the cache gets a placeholder name followed by the
                    // id, for example the id 1234 appended to that text.
                    product.CategoryName = $"未知类目{product.CategoryId}";
                }


                #region 本地数据源,如果数据源有,进行版本对比


                LazadaProductSimply local = null;

                // The row is looked up first by local id, then by online ProductId. Only the
                // ProductId match copies the row's ProductIdentity onto the product, so a
                // re-downloaded product keeps its image folder.
                if (product.LocalId > 0)
                {
                    local = Datas.FirstOrDefaultForThread(f => f.ProLocalId == product.LocalId);
                }

                if (local == null)
                {
                    if (product.ProductId != null)
                    {
                        local = Datas.FirstOrDefaultForThread(f => f.ProductId == product.ProductId);
                        product.ProductIdentity = local?.ProductIdentity;
                    }
                }

                if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                {
                    // A new identity is a GUID without dashes, 32 hex characters, and it doubles
                    // as the name of the product's image folder.
                    product.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                }

                #endregion

                // isDownload comes from isDownloadImg, which is false by default. By default only
                // local files are copied or watermarked into the product folder, and remote URLs
                // are kept as they are.
                DownloadProductImages(product, isDownloadImg);

                #region 验证本地是否已经添加了产品信息

                if (null != local)
                {
                    if (isCover)
                    {
                        #region 本地已经存在,执行数据覆盖      
                        // Covering save: the incoming data overwrites the stored product under the
                        // existing local id.
                        product.LocalId = local.ProLocalId;

                        _productDAL.UpdateProduct(product);

                        SaveMappingFile(CurrentShop, product);

                        LazadaProductSimply item = LazadaProductSimply.ProductConverSimply(product);
                        // InsertOrReplaceForThread matches on ProLocalId, so the updated row
                        // replaces the existing one instead of being added a second time.
                        Datas.InsertOrReplaceForThread(item, (x, y) => x.ProLocalId == y.ProLocalId);
                        this.SelectRepeatProducts();

                        retrieveProduct(product);

                        return true;
                        #endregion
                    }
                    else
                    {
                        #region 本地已经存在数据源,只更新服务器产品状态
                        // Non-covering save: the stored product is reloaded and only its online
                        // ProductStatus changes, so local edits survive a sync. The in-memory row
                        // is still rebuilt from the incoming product.
                        var localProduct = _productDAL.GetOneProduct(local.ProLocalId, JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray());
                        localProduct.ProductStatus = product.ProductStatus;

                        _productDAL.UpdateProduct(localProduct);
                        SaveMappingFile(CurrentShop, product);
                        LazadaProductSimply item = LazadaProductSimply.ProductConverSimply(product);
                        Datas.InsertOrReplaceForThread(item, (x, y) => x.ProLocalId == y.ProLocalId);
                        this.SelectRepeatProducts();

                        retrieveProduct(product);
                        return true;
                        #endregion
                    }
                }

                // No matching row: the product is stored as new and its summary inserted into
                // Datas.
                _productDAL.SaveProduct(product);

                SaveMappingFile(CurrentShop, product);

                //修改内存集合


                LazadaProductSimply productSimply = LazadaProductSimply.ProductConverSimply(product);
                Datas.InsertOrReplaceForThread(productSimply, (x, y) => x.ProLocalId == y.ProLocalId);

                retrieveProduct(product);

                return true;
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除本地产品
        /// </summary>
        public bool DeleteProduct(params LazadaProductSimply[] proSimply)
        {
            // Deletes by local id in the store first. Only when that succeeds are the rows removed
            // from Datas one by one, with progress in WaitMessage, and their mapping files
            // deleted, after which duplicates are rescanned. A failed store delete leaves memory
            // unchanged and returns false.
            var count = proSimply.Length;
            if (_productDAL.DeleteProduct(proSimply.Select(s => s.ProLocalId).ToArray()))
            {
                for (var i = 0; i < proSimply.Length; i++)
                {
                    WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, count);
                    Datas.RemoveForThread(proSimply[i]);
                    CaptureMappingFileBLL.DeleteMappingFile(CurrentShop, proSimply[i].ProLocalId);
                }
                this.SelectRepeatProducts();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 批量添加水印
        /// </summary>
        /// <param name="downLoads"></param>
        /// <param name="ProductItems"></param>
        /// <param name="setting"></param>
        /// <param name="task"></param>
        public void BatchAdd(DownLoadWatermark[] downLoads, LazadaProductSimply[] ProductItems, JSON.GTA.WatermarkTemplate.WatermarlTemplat setting, GTATask task)
        {
            // dic maps a source image to its watermarked copy for the whole call, so an image
            // shared by several products or sections is processed once and then reused. For each
            // product the chosen sections (main, SKU, description, short description) are pointed
            // at watermarked copies, then the product is set to Edit and saved without validation.
            // A product counts as a success only when downLoads is non-empty and the save returns
            // true.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            task.Message = "正在执行添加水印";
            int count = ProductItems.Length;
            int IcCount = 0;
            int erCount = 0;
            foreach (var item in ProductItems)
            {
                var latestProduct = this.QureyLocalProductById(item.ProLocalId);
                string productPath = GetProductImagePath(item.ProductIdentity);

                string saveImgPath = Path.Combine(productPath, "PImg");
                if (downLoads.Contains(DownLoadWatermark.pImg) || downLoads.Contains(DownLoadWatermark.FirstPImg))
                {
                    if (latestProduct.Images != null && latestProduct.Images.Length > 0)
                    {
                        // left numbers the newly saved main images for the file prefix: PImg1_,
                        // PImg2_ and so on. Images reused from dic do not advance it.
                        int left = 0;

                        foreach (var productImage in latestProduct.Images)
                        {
                            if (!string.IsNullOrWhiteSpace(productImage?.ImageUri))
                            {
                                string savedPath = string.Empty;
                                if (!dic.TryGetValue(productImage.ImageUri, out savedPath) || string.IsNullOrWhiteSpace(savedPath))
                                {
                                    savedPath = SaveImage(productImage.ImageUri, setting, productPath, $"PImg{left + 1}_", latestProduct.GetMinPrice());

                                    left++;
                                    dic.Add(productImage.ImageUri, savedPath);
                                }

                                productImage.ImageUri = savedPath;
                            }
                        }
                    }
                }

                saveImgPath = Path.Combine(productPath, "SImg");
                if (downLoads.Contains(DownLoadWatermark.sImg))
                {
                    if (latestProduct.SkuPrices != null)
                    {
                        // isDx numbers the newly saved SKU images across all SKUs of the product.
                        // Images reused from dic do not advance it.
                        int isDx = 0;
                        foreach (var skuPrice in latestProduct.SkuPrices)
                        {
                            if (skuPrice.ImageUrls.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var skuImg in skuPrice.ImageUrls)
                                {
                                    string savedPath = string.Empty;
                                    if (!dic.TryGetValue(skuImg.ImageUri, out savedPath) || string.IsNullOrWhiteSpace(savedPath))
                                    {
                                        savedPath = SaveImage(skuImg.ImageUri, setting, productPath, $"SImg{isDx + 1}_",
                                            latestProduct.GetMinPrice());

                                        isDx++;
                                        dic.Add(skuImg.ImageUri, savedPath);
                                    }
                                    skuImg.ImageUri =
                                        savedPath;
                                }
                            }
                        }
                    }
                }

                var saveDesPath = Path.Combine(productPath, "DImg");
                if (downLoads.Contains(DownLoadWatermark.dImg))
                {
                    int desN = 0;
                    if (!string.IsNullOrWhiteSpace(latestProduct.Description) && !string.IsNullOrWhiteSpace(latestProduct.Description))
                    {
                        var htmlDoc = new HtmlAgilityPack.HtmlDocument();
                        htmlDoc.LoadHtml(latestProduct.Description);
                        // Each img src is HTML-decoded, taken from dic or watermarked into the
                        // DImg folder, and written back HTML-encoded. The rebuilt HTML replaces
                        // Description only when there is at least one img node.
                        var htmlNodeCollection = htmlDoc.DocumentNode.SelectNodes("//img");
                        if (htmlNodeCollection != null)
                        {
                            foreach (var node in htmlNodeCollection)
                            {
                                var imageUrl = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                                if (!string.IsNullOrWhiteSpace(imageUrl))
                                {
                                    desN++;
                                    string watermarkedUrl =
                                        string.Empty;

                                    string sourceUrl = imageUrl;

                                    if (dic.TryGetValue(imageUrl, out watermarkedUrl) && !String.IsNullOrEmpty(watermarkedUrl))
                                    {
                                        imageUrl = watermarkedUrl;
                                    }
                                    else
                                    {
                                        imageUrl = this.SaveImage(sourceUrl, setting, saveDesPath,
                                            $"DImg{desN + 1}_", latestProduct.GetMinPrice());
                                        dic.Add(sourceUrl, imageUrl);
                                    }

                                    node.SetAttributeValue("src",
                                        HttpUtility.HtmlEncode(imageUrl));
                                }
                            }
                            latestProduct.Description = htmlDoc.DocumentNode.InnerHtml;
                        }
                    }
                }

                //简介
                var shortDes = Path.Combine(productPath, "SDImg");
                if (downLoads.Contains(DownLoadWatermark.bdImg))
                {
                    if (!string.IsNullOrWhiteSpace(latestProduct.ShortDescription))
                    {
                        int desN = 0;
                        var htmlDoc = new HtmlAgilityPack.HtmlDocument();
                        htmlDoc.LoadHtml(latestProduct.ShortDescription);
                        // Same rewrite for the short description, into the SDImg folder. Sources
                        // already processed for another section or product come from dic.
                        var htmlNodeCollection = htmlDoc.DocumentNode.SelectNodes("//img");
                        if (htmlNodeCollection != null)
                        {
                            foreach (var node in htmlNodeCollection)
                            {
                                var imageUrl = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                                if (!string.IsNullOrWhiteSpace(imageUrl))
                                {
                                    desN++;

                                    string watermarkedUrl = string.Empty;

                                    string sourceUrl = imageUrl;

                                    if (dic.TryGetValue(imageUrl, out watermarkedUrl) && !String.IsNullOrEmpty(watermarkedUrl))
                                    {
                                        imageUrl = watermarkedUrl;
                                    }
                                    else
                                    {
                                        imageUrl =
                                            this.SaveImage(sourceUrl, setting, shortDes,
                                                $"SDImg{desN + 1}_", latestProduct.GetMinPrice());

                                        dic.Add(sourceUrl, imageUrl);
                                    }

                                    node.SetAttributeValue("src", HttpUtility.HtmlEncode(imageUrl));
                                }
                            }

                            latestProduct.ShortDescription = htmlDoc.DocumentNode.InnerHtml;
                        }
                    }
                }
                // The product is set to Edit, and EnsureLocalLatest with isVerifierError false
                // skips validation and saves with overwrite.
                latestProduct.LocalStatus = ProductLocalStatus.Edit;
                if (downLoads.IsEmptyAndGreaterThanZero() && this.EnsureLocalLatest(latestProduct, true, false))
                {
                    IcCount++;
                }
                else
                {
                    erCount++;
                }
                task.Message = string.Format(string.Format($"{CurrentShop.Nickname}添加水印任务{count}个产品数据,成功{IcCount}，失败{erCount}"));
            }
        }
        /// <summary>
        /// 产品美图批量保存
        /// </summary>
        /// <param name="imagesDatas"></param>
        public static void ImageConvert(List<ImagesData> imagesDatas, LazadaProduct Products)
        {
            // Replaces each main image whose URI equals an InitialImagesUrl of type ShowImagesType
            // that has a non-blank TranslatedImagesUrl; other images stay. Example: images [a, b]
            // with data a→a2 give [a2, b]. It works on a list copy, assigns a new array back to
            // Products.Images and saves nothing.
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<LazadaProImage> imagesList = Products.Images.ToList();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                    {
                        if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.ShowImagesType)?.TranslatedImagesUrl))
                            imagesList[i] = new LazadaProImage(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.ShowImagesType).TranslatedImagesUrl);
                    }
                }
                Products.Images = imagesList.ToArray();
            }
        }
        /// <summary>
        /// 图片批量翻译
        /// </summary>
        /// <param name="lazadaProductSimplies"></param>
        /// <param name="CurrentShop"></param>
        public void TranslationAllImage(LazadaProductSimply[] lazadaProductSimplies, OnlineShop CurrentShop)
        {
            // Loads every selected product and uploads all non-blank main image URIs through the
            // shop's cached instance. The successfully uploaded URLs are offered under English to
            // the translation dialog on the UI thread. The dialog callback swaps matching main
            // images in the loaded products; after a positive result a message is shown and
            // AppContext.ReadData runs. The callback itself does not save the products.
            List<LazadaProImage> productImageItems = new List<LazadaProImage>();
            List<LazadaProduct> products = new List<LazadaProduct>();
            foreach (
                var item in lazadaProductSimplies)
            {
                var Product = this.QureyLocalProductById(item.ProLocalId);

                products.Add(Product);
                if (Product.Images.IsEmptyAndGreaterThanZero())
                {
                    productImageItems.AddRange(Product.Images);
                }
            }
            var images = new List<LazadaProImage>();
            var upImages = (ProductBLL.CreateInstance(CurrentShop)).UploadImage(productImageItems.Where(u => !String.IsNullOrWhiteSpace(u.ImageUri)).Select(o => o.ImageUri).ToArray());
            foreach (var uploaded in upImages)
            {
                if (uploaded.IsSuccess)
                {
                    images.Add(new LazadaProImage(uploaded.LazadaUrl));
                }
            }
            Dictionary<LanguagesEnum, string[]> ImagesLists = new
                Dictionary<LanguagesEnum, string[]> { { LanguagesEnum.English, upImages.Where(o => o.IsSuccess).Select(o => o.LazadaUrl).ToArray() } };
            // Dispatcher.Invoke waits until the modal dialog closes, so this method returns only
            // after the user finishes.
            Application.Current.Dispatcher.Invoke(new Action(() =>
           {
               if (new
                   JSON.GTA.ControlLibrary.MelroDex.SelectTranslateImages(ImagesLists, (ShopType)PageSize, (List<ImagesData> datas) =>
                         {
                             foreach (var Products in products)
                             {
                                 if (Products.Images.IsEmptyAndGreaterThanZero())
                                 {
                                     List<LazadaProImage> imagesList = Products.Images.ToList();
                                     for (int i = 0; i < imagesList.Count; i++)
                                     {
                                         if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                                         {
                                             if (!string.IsNullOrWhiteSpace(datas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.ShowImagesType)?.TranslatedImagesUrl))
                                                 imagesList[i] = new LazadaProImage(datas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.ShowImagesType).TranslatedImagesUrl);
                                         }
                                     }
                                     Products.Images = imagesList.ToArray();
                                 }
                             }
                         }
                   ).ShowDialog() == true
                      )
               {
                   JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("翻译完成");
                   AppContext.ReadData();
               }
           }));
        }
        /// <summary>
        /// 批量编辑图片
        /// </summary>
        /// <param name="lazadaProductSimplies"></param>
        /// <param name="CurrentShop"></param>
        public void CompileAllImage(LazadaProductSimply[] lazadaProductSimplies, OnlineShop CurrentShop)
        {
            // Collects all main images of the selected products for the batch editor and throws
            // when there are none. After the dialog is confirmed, ImgResult pairs an original URI
            // (key) with its edited URI (value). Each matching main image is replaced, and the
            // product is saved without validation, with progress in WaitMessage.
            List<LazadaProImage> productImageItems = new List<LazadaProImage>();
            List<LazadaProduct> products = new List<LazadaProduct>();
            foreach (
                var item in lazadaProductSimplies)
            {
                var Product = this.QureyLocalProductById(item.ProLocalId);
                products.Add(Product);
                if (Product.Images.IsEmptyAndGreaterThanZero())
                {
                    productImageItems.AddRange(Product.Images);
                }
            }
            if (productImageItems.IsEmptyAndGreaterThanZero())
            {
                List<EditImageInfoModel> imagesList = new List<EditImageInfoModel>();
                foreach (var imageItem in productImageItems)
                {
                    if (!String.IsNullOrWhiteSpace(imageItem.ImageUri))
                        imagesList.Add(new EditImageInfoModel(imageItem.ImageUri, false));
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var batchEdit = new BatchEditImage(imagesList, false);
                    if (batchEdit.ShowDialog() == true)
                    {
                        int erCount = 1;
                        foreach (var itemPro in products)
                        {
                            this.WaitMessage = string.Format("正在编辑图片 {0}/{1}", erCount, products.Count());
                            if (itemPro.Images.IsEmptyAndGreaterThanZero())
                            {
                                List<LazadaProImage> proImages = new List<LazadaProImage>(itemPro.Images);
                                foreach (var item in batchEdit.ImgResult)
                                {
                                    if (!String.IsNullOrWhiteSpace(item.Value))
                                    {
                                        // Only the first image with that URI in a product is
                                        // replaced. A second copy of the same URI in the same
                                        // product keeps the old value.
                                        var haaveImage = proImages.FirstOrDefault(s => s.ImageUri == item.Key);
                                        if (haaveImage != null)
                                            proImages[proImages.IndexOf(haaveImage)] = new LazadaProImage(item.Value);
                                    }
                                }
                                itemPro.Images = proImages.ToArray();
                                this.EnsureLocalLatest(itemPro, true, false);
                            }
                            erCount++;
                        }
                        JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("编辑完成");
                    }

                })
                    );
            }
            else
            {
                throw new Exception("可编辑的图片为空");
            }
        }
        /// <summary>
        /// 产品图片批量美图
        /// </summary>
        /// <param name="lazadaProductSimplies"></param>
        /// <param name="CurrentShop"></param>
        public void ProductImageItemsConvert(LazadaProductSimply[] lazadaProductSimplies, OnlineShop CurrentShop)
        {
            // Uploads the selected products' main images, opens the beautify dialog on the
            // uploaded URLs and, if the dialog returns data, applies it to each product through
            // ImageConvert and saves without validation. It throws when no product has main
            // images. A cancelled dialog leaves Data empty, so nothing is saved.
            List<LazadaProImage> productImageItems = new List<LazadaProImage>();
            List<LazadaProduct> products = new List<LazadaProduct>();
            foreach (
                var item in lazadaProductSimplies)
            {
                var Product = this.QureyLocalProductById(item.ProLocalId);
                products.Add(Product);
                if (Product.Images.IsEmptyAndGreaterThanZero())
                {
                    productImageItems.AddRange(Product.Images);
                }
            }
            if (productImageItems.IsEmptyAndGreaterThanZero())
            {
                var images = new List<LazadaProImage>();
                var upImages = (ProductBLL.CreateInstance(CurrentShop)).UploadImage(productImageItems.Where(u => !String.IsNullOrWhiteSpace(u.ImageUri)).Select(o => o.ImageUri).ToArray());
                foreach (var uploaded in upImages)
                {
                    if (uploaded.IsSuccess)
                    {
                        images.Add(new LazadaProImage(uploaded.LazadaUrl));
                    }
                }
                List<ImagesData> Data = new List<ImagesData>();
                // Invoke runs synchronously on the UI thread, so Data already holds the dialog
                // result when the check below runs.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var Watermark = new JSON.GTA.ControlLibrary.MelroDex.PrettyPictures(images.Select(o => o.ImageUri).ToArray());
                    if (Watermark.ShowDialog() == true)
                    {
                        Data = Watermark.Data;
                    }
                })
               );
                if (Data.IsEmptyAndGreaterThanZero())
                {
                    int erCount = 1;
                    foreach (var itemPro in products)
                    {
                        this.WaitMessage = string.Format("正在保存图片 {0}/{1}", erCount, products.Count());
                        if (itemPro.Images.IsEmptyAndGreaterThanZero())
                        {
                            ImageConvert(Data, itemPro);
                            this.EnsureLocalLatest(itemPro, true, false);
                        }
                        erCount++;
                    }
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("一键美图成功");
                }
            }
            else
            {
                throw new Exception("可美图的图片为空");
            }
        }
        /// <summary>
        /// 批量翻译
        /// </summary>
        /// <param name="lazadaProducts"></param>
        /// <param name="CurrentShop"></param>
        /// <param name="task"></param>
        public void BatchTranslate(LazadaProductSimply[] lazadaProducts, OnlineShop CurrentShop, GTATask task)
        {
            // Translates each product from Chinese into the site language (MY → ms, TH → th, SG
            // and any other site → en) and saves it without validation. A failing product only
            // overwrites the task message with its local id and error; the loop continues and the
            // success count stays unchanged.
            task.Message = "正在执行批量翻译";

            int IcCount = 0;
            foreach (var item in lazadaProducts)
            {
                try
                {
                    var latestProduct = this.QureyLocalProductById(item.ProLocalId);
                    LanguagesEnum languages = LanguagesEnum.en;
                    if (CurrentShop.ShopSite == ShopSite.MY)
                    {
                        languages = LanguagesEnum.ms;
                    }
                    else if (CurrentShop.ShopSite == ShopSite.SG)
                    {
                        languages = LanguagesEnum.en;
                    }
                    else if (CurrentShop.ShopSite == ShopSite.TH)
                    {
                        languages = LanguagesEnum.th;
                    }
                    TranslatorBLL translatorBll = new TranslatorBLL();
                    translatorBll.Translate(latestProduct, from: LanguagesEnum.zh, to: languages);
                    this.EnsureLocalLatest(latestProduct, true, false);
                    IcCount++;
                    task.Message = string.Format($"{CurrentShop.Nickname} 批量翻译 成功{IcCount} 失败0");
                }
                catch (Exception ex)
                {
                    task.Message = $"{CurrentShop.Nickname} 批量翻译 成功{IcCount} 失败:产品ID{item.ProLocalId}:{ex.Message}";
                }
            }
        }

        /// <summary>
        /// Produces a watermarked or copied file for BatchAdd and returns its path, or returns the
        /// source URI unchanged when nothing is produced or a step throws. For local files a .tmp
        /// extension becomes .jpg, and files are watermarked when a template is given, else copied.
        /// Remote images are downloaded, converted to JPG and written, then watermarked in place; a
        /// watermark failure keeps the unwatermarked file.
        /// </summary>
        private string SaveImage(string sourceImageUri, JSON.GTA.WatermarkTemplate.WatermarlTemplat setting, string imagePath,
            string prefixName, double minPrice)
        {
            Uri sourceUri;
            if (Uri.TryCreate(sourceImageUri.CompletionUri(), UriKind.Absolute, out sourceUri))
            {
                if (sourceUri.IsFile)
                {
                    if (!Directory.Exists(imagePath))
                    {
                        Directory.CreateDirectory(imagePath);
                    }
                }

                if (sourceUri.IsFile)
                {
                    //本地图片
                    try
                    {
                        if (File.Exists(sourceUri.LocalPath))
                        {
                            var extendsionName = Path.GetExtension(sourceUri.LocalPath);
                            if (extendsionName == ".tmp")
                            {
                                extendsionName = ".jpg";
                            }

                            var newFileFullName = GetNewFileName(imagePath, prefixName, extendsionName);

                            // Case-insensitive prefix test: true when the source file already
                            // lives in the target folder, such as a copy made earlier for this
                            // product.
                            if (sourceUri.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                if (setting != null)
                                {
                                    using (
                                        var watermark = new Watermarker(sourceUri.LocalPath, JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType)))
                                    {
                                        watermark.DrawWatermark(JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType), newFileFullName, minPrice);
                                    }

                                    return newFileFullName;
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(prefixName))
                                    {
                                        var fileNmae = Path.GetFileName(sourceUri.LocalPath);
                                        // A file in the target folder whose name already starts
                                        // with the prefix is taken as already produced. It falls
                                        // through to the end and its own path is returned, without
                                        // a second copy.
                                        if (fileNmae.IndexOf(prefixName, StringComparison.CurrentCultureIgnoreCase) != 0)
                                        {
                                            File.Copy(sourceUri.LocalPath, newFileFullName);

                                            return newFileFullName;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (setting != null)
                                {
                                    using (
                                        var watermark = new Watermarker(sourceUri.LocalPath, JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType))
                                        )
                                    {
                                        watermark.DrawWatermark(JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType), newFileFullName, minPrice);
                                    }
                                }
                                else
                                {
                                    File.Copy(sourceUri.LocalPath, newFileFullName);
                                }

                                return newFileFullName;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
                else
                {
                    //网络图片
                    try
                    {
                        var newFileFullName = GetNewFileName(imagePath, prefixName, ".jpg");
                        File.WriteAllBytes(newFileFullName, sourceUri.OriginalString.DownloadImage().ConvertToJPG());

                        if (setting != null)
                        {
                            try
                            {
                                using (
                                    var watermark = new Watermarker(newFileFullName, JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType)))
                                {
                                    watermark.DrawWatermark(JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkPromotion(setting.Id, setting.WatermarkType), JSON.GTA.BLL.WatermarkTemplateDatasBLL.GetWatermarkSetting(setting.Id, setting.WatermarkType), newFileFullName, minPrice);

                                }
                            }
                            catch
                            {

                            }
                        }

                        return newFileFullName;
                    }
                    catch
                    {
                    }
                }
            }

            return sourceImageUri;
        }

        /// <summary>
        /// Public save entry point. With isVerifierError, Validation runs first (it throws on any
        /// error), and a passing product moves from LocalEditError to Edit, or from Edit to
        /// EditWaitRelease when it is already online; other statuses stay. Without verification the
        /// status is saved as given. Any exception comes back as a new Exception carrying only the
        /// message.
        /// </summary>
        public bool EnsureLocalLatest(LazadaProduct product, bool isConver = true, bool isVerifierError = true)
        {
            try
            {
                if (isVerifierError)
                {
                    if (Validation(product))
                    {
                        if (product.LocalStatus == ProductLocalStatus.LocalEditError)
                        {
                            product.LocalStatus = ProductLocalStatus.Edit;
                        }
                        else if (product.LocalStatus == ProductLocalStatus.Edit)
                        {
                            if (product.ProductId != null)
                            {
                                product.LocalStatus = ProductLocalStatus.EditWaitRelease;
                            }
                        }
                    }
                }

                return SaveOrUpdateLocalProduct(product, isConver);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Throws for a null product or one with a pending Error before any work is done. Unlike
        /// failures inside releaseProduct, these leave the product's stored status untouched.
        /// </summary>
        public bool ReleaseProduct(LazadaProduct product)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            if (!string.IsNullOrWhiteSpace(product.Error))
            {
                throw new Exception(product.Error);
            }

            return releaseProduct(product);
        }

        /// <summary>
        /// Validates, unifies SKU images per colour, then edits an online product or creates a new
        /// one. Success saves the product with a cleared error and deletes its local image folders.
        /// A false result from the API returns false without saving. Any exception, validation
        /// errors included, is stored in ErrorMessage with LocalReleaseError and saved, and false
        /// is returned.
        /// </summary>
        private bool releaseProduct(LazadaProduct product)
        {
            try
            {
                if (Validation(product))
                {
                    #region sku颜色图片处理

                    if (product.SkuPrices.IsEmptyAndGreaterThanZero())
                    {
                        // A SKU's colour is its first attribute, taken distinct by value. For each
                        // colour, the first SKU with a non-blank image URI gives its ImageUrls
                        // array to every SKU of that colour. Example: Red/S has no images and
                        // Red/M has [x], so both end with [x]; a colour with no images anywhere is
                        // left alone.
                        var colorImages =
                            product.SkuPrices.Select(o =>
                                    o.SkuAttributes?.FirstOrDefault())
                                .Where(o => o != null).DistinctBy(p => p.AttrValue);
                        if (colorImages.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var colorImage in colorImages)
                            {
                                var sameColorSkus = product.SkuPrices.Where(o =>
                                    o.SkuAttributes?.FirstOrDefault(i =>
                                        i.Label == colorImage.Label &&
                                        i.AttrValue == colorImage.AttrValue) != null);
                                JSON.GTA.Lazada.Entity.LazadaSkuPrice maxPricedSku = null;
                                foreach (var sameColorSku in sameColorSkus)
                                {
                                    if (sameColorSku.ImageUrls != null)
                                    {
                                        if (sameColorSku.ImageUrls.Where(s => !LinqExtension.IsEmpty(s.ImageUri)).
                                            IsEmptyAndGreaterThanZero())
                                        {
                                            maxPricedSku = sameColorSku;
                                            break;
                                        }
                                    }
                                }

                                if (maxPricedSku != null)
                                {
                                    foreach (var sameColorSku in sameColorSkus)
                                    {
                                        sameColorSku.ImageUrls = maxPricedSku.ImageUrls;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region 修改产品

                    // A product that already has a ProductId is edited in place and marked
                    // AlreadyRelease.
                    if (product.ProductId != null)
                    {
                        if (_productAPI.EditProduct(CurrentShop, product))
                        {
                            product.ErrorMessage = string.Empty;
                            product.LocalStatus = ProductLocalStatus.AlreadyRelease;
                            SaveOrUpdateLocalProduct(product);

                            DeleteProductLocalImage(product.ProductIdentity);
                            return true;
                        }
                    }

                    #endregion
                    #region 发布产品
                    else
                    {
                        // Multi-site creation returns no id, so the product is left in
                        // LocalReleaseing with PubLishTime set. RefreshProduct later finds its
                        // ProductId or times it out after a day.
                        if (product.IsMultiSite)
                        {
                            if (_productAPI.CreateGlobalProduct(CurrentShop, product))
                            {
                                // The capture mapping is saved only after the API has accepted the
                                // product.
                                MappingManager.SaveMapping(product.CaptureMappingInfo);

                                product.ErrorMessage = string.Empty;
                                product.LocalStatus = ProductLocalStatus.LocalReleaseing;
                                product.PubLishTime = DateTime.Now;
                                SaveOrUpdateLocalProduct(product);

                                DeleteProductLocalImage(product.ProductIdentity);
                                return true;
                            }
                        }
                        else
                        {
                            // Single-site creation returns the new id. An id above 0 marks the
                            // product as published and live with that id; 0 or less falls through
                            // to return false.
                            var id = _productAPI.AddProduct(CurrentShop, product, false);

                            if (id > 0)
                            {
                                MappingManager.SaveMapping(product.CaptureMappingInfo);

                                product.ErrorMessage = string.Empty;
                                product.LocalStatus = ProductLocalStatus.AlreadyRelease;
                                product.ProductStatus = ProductOnlineStatus.Live;
                                product.ProductId = id;
                                SaveOrUpdateLocalProduct(product);
                                DeleteProductLocalImage(product.ProductIdentity);
                                return true;
                            }
                        }
                    }

                    #endregion
                }
            }
            catch (Exception e)
            {
                product.ErrorMessage = e.Message;
                product.LocalStatus = ProductLocalStatus.LocalReleaseError;
                SaveOrUpdateLocalProduct(product);
            }

            return false;
        }

        /// <summary>
        /// 获取品牌列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetBrandByPages()
        {
            // Any failure yields an empty list, so a caller sees no brands rather than an
            // exception.
            try
            {
                return _productAPI.GetBrandByPages(CurrentShop);
            }
            catch (Exception ex)
            { return new List<string>(); }
        }

        /// <summary>
        /// 上传视频列表
        /// </summary>
        /// <returns></returns>
        public void UploadVideo(string videoUrl, int videoId)
        {
            // Uploads the video and, when an upload id comes back, saves in two steps. First the
            // record with its id and a cleared URL is saved, then the details the API returns for
            // that upload id, with VideoID, ShopId and the upload id filled in. An empty result
            // saves nothing, and errors come back as a new Exception carrying the message.
            try
            {
                VideoInfo vmodel = new VideoInfo();
                vmodel.VideoUrl = videoUrl;
                vmodel.VideoID = videoId;

                string result = _productAPI.UploadVideo(CurrentShop, vmodel);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    vmodel.VideoUploadId = result;
                    vmodel.VideoUrl = String.Empty;
                    _videoBLL.UpdateVideo(vmodel);
                    var model = _productAPI.GetVideo(CurrentShop, vmodel.VideoUploadId);
                    if (model != null)
                    {
                        model.VideoID = videoId;
                        model.ShopId = CurrentShop.ShopId;
                        model.VideoUploadId = vmodel.VideoUploadId;
                        _videoBLL.UpdateVideo(model);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Publishes the latest stored version of each summary one by one, with the task able to
        /// pause between them. The progress message is written before each product, so it shows the
        /// counts from before that product. Per-product errors are handled inside releaseProduct
        /// and only raise the failure count. A null or empty array throws.
        /// </summary>
        public void ReleaseProductBatch(LazadaProductSimply[] simplys, GTATask task)
        {
            if (simplys == null || !simplys.Any())
            {
                throw new Exception("产品数据不能为空!");
            }

            int successCount = 0;
            int failureCount = 0;
            int productCount = simplys.Count();

            int index = 0;
            foreach (var proSimer in simplys)
            {
                index++;

                task.CheckIsPause();

                task.Message = string.Format("正在批量发布产品...成功：{0} 失败：{1} 总共：{2}", successCount, failureCount, productCount);

                var product = _productDAL.GetOneProduct(proSimer.ProLocalId,
                    JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray());
                if (releaseProduct(product))
                {
                    successCount++;
                }
                else
                {
                    failureCount++;
                }
            }

            task.Message = string.Format("批量发布完成...成功：{0} 失败：{1} 总共：{2}", successCount, failureCount, productCount);
        }

        /// <summary>
        /// Queues the mark-sync task only when the last full sync collected products.
        /// </summary>
        public void DowmloadProductMarkTasks()
        {
            if (productInfos != null && productInfos.Any())
            {
                TaskEngine.AddTask(new GTATask("同步产品云服务器标记...", DowmloadProductMarks,
                    true, false));
            }
        }

        /// <summary>
        /// For each product from the last sync, asks the server for its mark SeqIds and maps them
        /// onto this client's known marks. When any map, they become the product's marks and are
        /// saved through SaveProductMarks; unknown SeqIds are dropped. The final message counts
        /// products left without a stored mark as the total minus successes, for example 20
        /// products with 15 saved gives 5.
        /// </summary>
        private void DowmloadProductMarks(GTATask task)
        {
            if (productInfos != null && productInfos.Any())
            {
                int processedCount = 0, failureCount = 0, successCount = 0;
                List<long> markFailurePros = new List<long>();
                foreach (var proInfo in productInfos)
                {
                    try
                    {
                        task.CheckIsPause();
                        task.Message = string.Format("正在同步第 {0}/{1} 个产品的标记…", processedCount + 1, productInfos.Count);
                        processedCount++;

                        ProductMark marks = ApiClient.GetProductClient()
                            .SelectProductMark(CurrentShop.ShopId, proInfo.ProductId ?? 0);

                        if (marks?.MarkItems != null && marks.MarkItems.Any()
                        )
                        {
                            List<MarkItem> markitem = new List<MarkItem>();
                            foreach (var item in marks.MarkItems)
                            {
                                // Lookup by SeqId in the client's mark table. Entries with a null
                                // Value are skipped.
                                var it = JSON.GTA.BLL.MarkBLL.Instance.ProductMarks.FirstOrDefault(t => t.Value != null && item == t.Value.SeqId);
                                if (it != null)
                                {
                                    markitem.Add(it);
                                }
                            }
                            if (markitem != null && markitem.Any())
                            {
                                proInfo.Marks = new MarkCollection(markitem.Select(m => m.Value));

                                var pro = LazadaProductSimply.ProductConverSimply(proInfo);
                                if (SaveProductMarks(pro))
                                {
                                    successCount++;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        failureCount++;
                        markFailurePros.Add(proInfo.ProductId ?? 0);
                    }
                }

                if (failureCount > 0)
                {
                    task.Message = string.Format("成功同步【{0}】个产品的标记，失败:{1},产品Id如下:{2}", successCount, failureCount,
                        string.Join(",", markFailurePros));
                }
                else
                {
                    task.Message = string.Format("成功同步【{0}】个产品的标记,其中【{1}】个产品云服务器中不存在标记", successCount,
                        productInfos.Count - successCount);
                }
            }
        }

        /// <summary>
        /// 添加标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="marks"></param>
        public bool AddMark(LazadaProductSimply[] products, params MemberMark[] marks)//添加标记
        {
            // Each mark is cloned and time-stamped once, and the same clones go to every product.
            // A mark whose SeqId the product already has replaces that entry; others are appended.
            // Example: marks [3, 5] plus new 5 and 7 give [3, new 5, 7]. The store is written
            // first, and memory is updated only if SetMark succeeds.
            var dict = new Dictionary<long, IList<MemberMark>>();

            var newMarks = new MemberMark[marks.Length];
            for (var i = 0; i < marks.Length; i++)
            {
                newMarks[i] = marks[i].Clone(false);
                newMarks[i].MarkDateTime = DateTime.Now;
            }

            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    var list = new List<MemberMark>(item.Marks);
                    foreach (var mark in newMarks)
                    {
                        var index = list.IndexOf(existing => existing.SeqId == mark.SeqId);
                        if (index == -1)
                        {
                            list.Add(mark);
                        }
                        else
                        {
                            list[index] = mark;
                        }
                    }

                    dict[item.ProLocalId] = list;
                }
                else
                {
                    dict[item.ProLocalId] = new List<MemberMark>(newMarks);
                }
            }

            if (_productDAL.SetMark(dict))
            {
                UpdateMemoryDatas(products, dict);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 移除标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="mark"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        public bool RemoveMark(LazadaProductSimply[] products, MemberMark mark, out Dictionary<long, IList<MemberMark>> marks)
        {
            // Removes marks with the given SeqId from each product that has a mark list. Only
            // products that actually lost one are written to the store and to memory. The out
            // dictionary, keyed by ProductId (0 for products not online), carries the mark for the
            // server for every product with a mark list, whether or not it held the mark. Products
            // sharing id 0 produce one entry.
            var dict = new Dictionary<long, IList<MemberMark>>();
            marks = new Dictionary<long, IList<MemberMark>>();
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    var list = new List<MemberMark>(item.Marks);
                    if (list.RemoveAll(existing => existing.SeqId == mark.SeqId) > 0)
                    {
                        dict[item.ProLocalId] = list;
                    }

                    //上传服务端时,需要标记
                    if (!marks.ContainsKey(item.ProductId??0))
                        marks.Add(item.ProductId ?? 0, new List<MemberMark>() {mark});
                }
            }

            if (_productDAL.SetMark(dict))
            {
                UpdateMemoryDatas(products, dict);

                return true;
            }

            return false;
        }
        /// <summary>
        /// 修改标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="mark"></param>
        /// <returns></returns>
        public bool ModifyMark(LazadaProductSimply[] products, MemberMark mark)
        {
            // Acts as a toggle over the selection. If any product lacks the mark, it is appended
            // to those that lack it; only when every product already has it is it removed from
            // all. Example: A has mark 4 and B does not, so B gains 4; if both have it, both lose
            // it. The change is persisted through SetMark, then applied to memory.
            var dict = new Dictionary<long, IList<MemberMark>>();

            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    if (!item.Marks.Contains(m => m.SeqId == mark.SeqId))
                    {
                        var list = new List<MemberMark>(item.Marks);
                        list.Add(mark);
                        dict[item.ProLocalId] = list;
                    }
                }
                else
                {
                    var list = new List<MemberMark>();
                    list.Add(mark);
                    dict[item.ProLocalId] = list;
                }
            }

            if (dict.Keys.Count == 0)
            {
                foreach (var item in products)
                {
                    if (item.Marks != null)
                    {
                        var list = new List<MemberMark>(item.Marks);
                        if (list.RemoveAll(existing => existing.SeqId == mark.SeqId) > 0)
                        {
                            dict[item.ProLocalId] = list;
                        }
                    }
                }
            }

            if (_productDAL.SetMark(dict))
            {
                UpdateMemoryDatas(products, dict);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 移除全部标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        public bool RemoveAllMark(LazadaProductSimply[] products, out Dictionary<long, IList<MemberMark>> marks)
        {
            // Removes only manual marks; other mark types stay. For the server, the out dictionary
            // gets the manual marks each product held, keyed by ProductId (0 when not online).
            var dict = new Dictionary<long, IList<MemberMark>>();
            marks = new Dictionary<long, IList<MemberMark>>();
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    const MarkType type = MarkType.ManualMark;
                    var list = new List<MemberMark>(item.Marks);
                    // Only manual marks are removed locally. The server dictionary receives the
                    // product's marks that were removed.
                    if (list.RemoveAll(existing => existing.MType == type) > 0)
                    {
                        dict[item.ProLocalId] = list;
                    }
                    //上传服务端时,需要标记
                    if (!marks.ContainsKey(item.ProductId??0))
                        marks.Add(item.ProductId ?? 0, new List<MemberMark>(item.Marks.Where(existing => existing.MType == type)));
                }
            }
            if (_productDAL.SetMark(dict))
            {
                UpdateMemoryDatas(products, dict);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新内存数据
        /// </summary>
        /// <param name="products"></param>
        /// <param name="dict"></param>
        private void UpdateMemoryDatas(LazadaProductSimply[] products, Dictionary<long, IList<MemberMark>> dict)
        {
            // Assigns the new mark collections to the in-memory rows through the application's
            // SynchronizationContext with Send, which runs on that context and waits, so bound UI
            // objects change on their own thread. Products with no entry in dict keep their marks.
            foreach (var item in products)
            {
                IList<MemberMark> list;
                if (dict.TryGetValue(item.ProLocalId, out list))
                {
                    AppContext.asyncOperation.SynchronizationContext.Send(args =>
                    {
                        var objs = (object[])args;
                        ((LazadaProductSimply)objs[0]).Marks = ((MarkCollection)objs[1]);
                    }, new object[] { item, new MarkCollection(list) });
                }
            }
        }

        /// <summary>
        /// 上传标记到服务端
        /// </summary>
        /// <param name="products">产品集合</param>
        /// <param name="mark">标记集合</param>
        public List<long> AddMarkService(LazadaProductSimply[] products, MemberMark[] mark)
        {
            // Sends the marks' SeqIds to the server for every product that has an online
            // ProductId. A false response or an exception adds that id to the returned list, so
            // the list is empty when everything succeeds; with no products the result is null.
            if (products!=null && products.Any())
            {
                var failureProducts = new List<long>();
                foreach (var p in products)
                {
                    if (p.ProductId.HasValue)
                    {
                        try
                        {
                            if (
                                !ApiClient.GetProductClient()
                                    .AddOrUpdateProductMark(CurrentShop.ShopId, p.ProductId.GetValueOrDefault(),
                                        mark.Select(s => s.SeqId).ToList()))
                            {
                                failureProducts.Add(p.ProductId.GetValueOrDefault());
                            }
                        }
                        catch (Exception e)
                        {
                            failureProducts.Add(p.ProductId.GetValueOrDefault());
                        }
                    }
                }

                //提醒失败产品id
                return failureProducts;
            }

            return null;
        }

        /// <summary>
        /// 从服务端移除标记
        /// </summary>
        /// <param name="marks">产品ID与标记集合</param>
        public List<long> DeleteMarkService(Dictionary<long, IList<MemberMark>> marks)
        {

            // For each online ProductId (key other than 0) with at least one mark, asks the server
            // to delete those SeqIds. A false response or an exception puts the id into
            // failurePros.
            if (marks != null && marks.Any())
            {
                var failurePros = new List<long>();
                foreach (var idList in marks)
                {
                    var deleteMarks = idList.Value.Select(s => s.SeqId).ToList();

                    if (idList.Key != 0)
                    {
                        if (deleteMarks.Any())
                        {
                            try
                            {
                                if (
                                !ApiClient.GetProductClient()
                                    .DeleteProductMark(CurrentShop.ShopId, idList.Key,
                                        idList.Value.Select(s => s.SeqId).ToList()))
                                {
                                    failurePros.Add(idList.Key);
                                }
                            }
                            catch (Exception e)
                            {
                                failurePros.Add(idList.Key);
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the summary's marks to the store under its local id, then replaces its row in
        /// Datas on success.
        /// </summary>
        public bool SaveProductMarks(LazadaProductSimply item)
        {
            var dict = new Dictionary<long, IList<MemberMark>>();

            if (!dict.ContainsKey(item.ProductId.GetValueOrDefault()))
            {
                dict.Add(item.ProLocalId, new List<MemberMark>(item.Marks));
            }

            if (_productDAL.SetMark(dict))
            {
                Datas.InsertOrReplaceForThread(item, (x, y) => x.ProLocalId == y.ProLocalId);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 重复SKU：红色字体标识有重复SKU，并带一个感叹号和“此SKU已存在”字样
        /// </summary>
        public void SelectRepeatProducts()
        {
            // Recomputes the duplicate mark on the in-memory rows. It first strips the mark from
            // everyone, then groups products by trimmed subject, ignoring blank subjects, and
            // marks all but one member of every group with more than one. Example: local-only 5
            // and 9 plus online 7, all "Cup", keep 7 and mark 5 and 9. Only Marks in memory
            // change, and no mark is added if the mark definition is missing.
            var product = Datas?.ToArray();
            
            BatchRemoveRepeatMark(product);
            if (product.IsEmptyAndGreaterThanZero())
            {
                var tempprod = product.Where(m => !String.IsNullOrWhiteSpace(m.Subject)).GroupBy(m => m.Subject.Trim())
                .Where(m => m.Count() > 1);
                if (tempprod != null && tempprod.Count() > 0)
                {
                    foreach (var group in tempprod)
                    {
                        // Ordering by ProLocalId makes the kept product deterministic: the lowest
                        // local id, or the lowest online one in a mixed group.
                        List<LazadaProductSimply> proList = group.OrderBy(s => s.ProLocalId).ToList();

                        // The distinct "has ProductId" values number 2 only when the group mixes
                        // online and local-only rows.
                        if (proList.Select(s => s.ProductId != null).Distinct().Count() > 1)
                        {
                            var smallers =
                                proList.Where(s => s.ProductId != null);
                            if (smallers.Count() >= 1)
                            {
                                proList.Remove(smallers.ElementAt(0));
                            }
                        }
                        else
                        {
                            proList.RemoveAt(0);
                        }

                        foreach (var pro in proList)
                        {
                            MemberMark mark =
                                JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray().FirstOrDefault(
                                    m => m.MType == MarkType.ManualMark && m.SeqId == RepeatMarkSeqId);
                            var tempMarks = new List<MemberMark>();
                            if (pro.Marks != null)
                            {
                                tempMarks = new List<MemberMark>(pro.Marks);
                            }
                            if (!tempMarks.Any(m => m.SeqId == RepeatMarkSeqId) && mark != null)
                            {
                                // Inserted at the front so it shows first. A product that already
                                // carries the mark is left alone.
                                tempMarks.Insert(0, mark);
                                pro.Marks = new MarkCollection(tempMarks);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the duplicate mark from every row that has it by assigning a new collection, so
        /// change notification fires for each changed row.
        /// </summary>
        private void BatchRemoveRepeatMark(LazadaProductSimply[] pros)
        {
            if (pros.IsEmptyAndGreaterThanZero())
            {
                var selectone =
                    pros.Where(m => m.Marks != null && m.Marks.Any(p => p.SeqId == RepeatMarkSeqId))?.ToArray();
                if (selectone != null)
                {
                    foreach (var item in selectone)
                    {
                        var marks = new List<MemberMark>(item.Marks);
                        marks.RemoveAll(p => p.SeqId == RepeatMarkSeqId);
                        item.Marks = new MarkCollection(marks);
                    }
                }
            }
        }
        /// <summary>
        /// 产品发布重置
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public LazadaProduct ResetProduct(int localId)
        {
            // Reloads the product from the store, dropping unsaved edits. Errors are rethrown as a
            // new Exception carrying the message.
            try
            {
                return QureyLocalProductById(localId);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 重新获取产品信息
        /// </summary>
        /// <param name="info"></param>
        public LazadaProduct DownloadProduct(LazadaProduct info)
        {
            // Pulls the online version of a product over its local copy. It requires a ProductId,
            // keeps the local id, sets Edit and clears the error, then saves with overwrite and
            // returns the fetched product.
            try
            {
                if (!info.ProductId.HasValue)
                {
                    throw new Exception("本地产品无法进行同步!");
                }
                var proiteminfo = _productAPI.GetProductItem(CurrentShop, info.ProductId.GetValueOrDefault(), "");
                proiteminfo.LocalStatus = ProductLocalStatus.Edit;
                proiteminfo.LocalId = info.LocalId;
                proiteminfo.ErrorMessage = string.Empty;
                SaveOrUpdateLocalProduct(proiteminfo);
                return proiteminfo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 同步视频
        /// </summary>
        public bool SanycVideo(OnlineShop onlineShop)
        {
            // Collects stored products that have a video URL and uses that value as the upload id
            // when asking the API for video details. Those returning both a URL and a thumbnail
            // are saved in one batch for the shop. Every path that does not throw returns true.
            var videoList = _productDAL.GetAllProductSimplys(MarkBLL.Instance.Items.ToArray()).Where(

                    e => !string.IsNullOrWhiteSpace(e.VideoUrl)).Distinct().Select(
                        e =>
                            new VideoInfo
                            {
                                ThumbnailUrl = e.ThumbnailUrl,
                                VideoUrl = e.VideoUrl,
                                VideoUploadId = e.VideoUrl
                            }).ToList();
            if (videoList.Count > 0)
            {
                var haveSucessList = new List<VideoInfo>();
                foreach (var item in videoList)
                {
                    //  返回的视频对象包含了video的id 和缩略图地址
                    var getVideoItem = _productAPI.GetVideo(CurrentShop, item.VideoUrl);
                    if (!string.IsNullOrWhiteSpace(getVideoItem.VideoUrl) &&
                        !string.IsNullOrWhiteSpace(getVideoItem.ThumbnailUrl))
                    {
                        item.ThumbnailUrl = getVideoItem.ThumbnailUrl;
                        item.VideoUrl = getVideoItem.VideoUrl;
                        haveSucessList.Add(item);
                    }
                }
                if (haveSucessList.Count > 0)
                {
                    // 批量保存视频到数据库
                    _videoBLL.SanycVideo(haveSucessList, onlineShop.ShopId);
                }
            }
            return true;
        }

        /// <summary>
        /// 批量视频转换图片
        /// </summary>
        /// <param name="videoName">视频文件名</param>
        /// <param name="widthAndHeight">保存的大小</param>
        /// <param name="cutTimeFrame">时间分割</param>
        /// <returns></returns>
        public string GetPicFromVideo(string videoName, string widthAndHeight, string cutTimeFrame)
        {
            // The file name is taken from the part after the last '/', up to the first '.':
            // "clips/demo.mp4" gives "demo" and "a.b.mp4" gives "a". ffmpeg from the application
            // folder then writes one frame as a jpg under VideoImage.
            var saveFileName = videoName.Substring(videoName.LastIndexOf("/") + 1).Split('.')[0];
            string saveDataPath = CurrentShop.GetPlatformImagePath() + @"VideoImage";
            var currentDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe");
            if (!Directory.Exists(saveDataPath))
            {
                Directory.CreateDirectory(saveDataPath);
            }
            var smallImgFileName = saveDataPath + @"\" + saveFileName + ".jpg";

            System.Diagnostics.ProcessStartInfo pinfo = new System.Diagnostics.ProcessStartInfo(currentDir);

            pinfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            // -i gives the input, -y allows overwriting, -f image2 selects image output, -ss seeks
            // to cutTimeFrame, -t 0.001 keeps a single frame and -s sets the output size.
            pinfo.Arguments = " -i " + QuoteArgument(videoName) + " -y -f image2 -ss " + QuoteArgument(cutTimeFrame) + " -t 0.001 -s " + QuoteArgument(widthAndHeight) + " " + QuoteArgument(smallImgFileName);

            pinfo.UseShellExecute = false;

            pinfo.CreateNoWindow = true;
            try
            {
                // Process.Start does not wait for ffmpeg to exit, so the returned path may name a
                // file that is not written yet. "" is returned when the process cannot be started.
                System.Diagnostics.Process.Start(pinfo);
                return saveDataPath + @"/" + saveFileName + ".jpg";
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Strips embedded double quotes and wraps the value in quotes, so a value cannot end the
        /// argument early. null gives a pair of empty quotes, and ab"c gives "abc".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
        }

        /// <summary>
        /// Uploads through the API for the current shop. Callers read each result's IsSuccess and
        /// LazadaUrl.
        /// </summary>
        public List<UploadImageInfo> UploadImage(params string[] imageUrls)
        {
            return _productAPI.UploadImage(CurrentShop, imageUrls);
        }

        /// <summary>
        /// Stores a copy of a saved product as a new local product. Clearing LocalId, ProductId,
        /// status and identity means the save finds no matching row, stores a new product with a
        /// fresh identity, and copies local image files into its new folder.
        /// </summary>
        public bool SaveAsProduct(int localId)
        {
            try
            {
                var info = _productDAL.GetOneProduct(localId,
                    JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray());
                info.LocalId = 0;
                info.ProductId = null;
                info.ProductStatus = null;
                info.ProductIdentity = null;
                info.LocalStatus = ProductLocalStatus.Edit;
                return SaveOrUpdateLocalProduct(info);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region 保存到草稿
        /// <summary>
        /// Saves the product as Temporary with its online identity cleared. It returns false only
        /// when saving throws; a null product returns true without saving.
        /// </summary>
        public bool SaveDraftBox(LazadaProduct info)
        {
            if (info != null)
            {
                try
                {
                    info.LocalStatus = ProductLocalStatus.Temporary;//产品状态
                    info.ProductStatus = ProductOnlineStatus.Empty;//线上状态
                    info.ProductId = null;
                    info.ProductIdentity = null;
                    SaveOrUpdateLocalProduct(info);
                    SelectRepeatProducts();
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Saves a draft into a possibly different shop. The category name comes from this
        /// instance's category cache, and a new identity is assigned. The target shop's cached
        /// instance is used when one exists, so its list updates; otherwise the product is written
        /// straight to that shop's store along with the mapping file. Errors are rethrown as a new
        /// Exception carrying the message.
        /// </summary>
        public bool SaveDrafBoxByShop(LazadaProduct info, OnlineShop shop)
        {
            if (info != null)
            {
                try
                {
                    info.LocalStatus = ProductLocalStatus.Temporary;//产品状态
                    info.ProductStatus = ProductOnlineStatus.Empty;//线上状态
                    info.ProductId = null;
                    info.ProductIdentity = null;
                    var cate = _productCategoryBLL.SelectCategory(new long[] { info.CategoryId })?.FirstOrDefault();
                    if (cate != null)
                    {
                        info.CategoryName = cate.CategoryName;
                    }
                    else
                    {
                        info.CategoryName = $"未知类目{info.CategoryId}";
                    }
                    // ProductIdentity was cleared just above, so a new GUID identity is always
                    // assigned here.
                    if (string.IsNullOrWhiteSpace(info.ProductIdentity))
                    {
                        info.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                    }

                    ProductBLL productBLL;
                    if (_instance.TryGetValue(shop.ShopId, out productBLL))
                    {
                        productBLL.SaveOrUpdateLocalProduct(info);
                    }
                    else
                    {
                        DALFactory.EnsureInstance.CreateProductDAL(shop).SaveProduct(info);  
                        SaveMappingFile(shop, info);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message);
                }
            }
            return true;
        }

        /// <summary>
        /// Maps PMS products into capture products. An unparsable CategoryId becomes 0, and product
        /// and SKU prices and cost prices are converted from info.Currency to USD through
        /// RateHelper. Each result then gets FilterProperty's summary of SKU values.
        /// </summary>
        public CaptureProduct[] ProductConvers(PMSProduct[] infos, OnlineShop shop)
        {
            var result = new List<CaptureProduct>();
            if (infos != null && infos.Any())
            {
                foreach (var info in infos)
                {
                    long categoryId = 0;
                    try
                    {
                        categoryId = long.Parse(info.CategoryId);
                    }
                    catch (Exception)
                    {
                    }

                    var categoryProperties = new List<ProductProperty>();
                    if (info.CagegoryProperty != null && info.CagegoryProperty.Any())
                    {
                        foreach (var property in info.CagegoryProperty)
                        {
                            categoryProperties.Add(new ProductProperty
                            {
                                PropertyId = property.PropertyId,
                                PropertyName = property.PropertyName,
                                PropertyValueId = property.PropertyValueId,
                                PropertyValueName = property.PropertyValueName
                            });
                        }
                    }

                    var skuImages = new List<string>();
                    var skuPrices = new List<SkuPriceProperty>();
                    if (info.PriceSkuList != null && info.PriceSkuList.Any())
                    {
                        foreach (var sku in info.PriceSkuList)
                        {
                            var skuProperties = new List<ProductProperty>();
                            if (sku.SkuPropertyList != null && sku.SkuPropertyList.Any())
                            {
                                foreach (var skuProperty in sku.SkuPropertyList)
                                {
                                    skuProperties.Add(new ProductProperty
                                    {
                                        PropertyId = skuProperty.PropertyId.GetValueOrDefault(),
                                        PropertyName = skuProperty.PropertyName,
                                        PropertyValueId = skuProperty.PropertyValueId.GetValueOrDefault(),
                                        AttrValueImage = skuProperty.PropertyValueImage,
                                        PropertyValueName = skuProperty.PropertyValueName
                                    });

                                    if (!string.IsNullOrWhiteSpace(skuProperty.PropertyValueImage))
                                    {
                                        skuImages.Add(skuProperty.PropertyValueImage);
                                    }
                                }
                            }

                            skuPrices.Add(new SkuPriceProperty
                            {
                                Price = RateHelper.Current.GetRateConverPrice(sku.Price, info.Currency, "USD", false),
                                ActivityPrice = RateHelper.Current.GetRateConverPrice(sku.CostPrice, info.Currency, "USD", false),
                                StoreCode = sku.StoreCode,
                                Stock = sku.Stock.GetValueOrDefault(),
                                SkuPropertyList = skuProperties.ToArray()
                            });
                        }
                    }

                    var product = new CaptureProduct
                    {
                        CaptureType = (ImportType)2,
                        CaptureUrlType = AppContext.ShopTypeToPlatFormType(info.ImportSoure),
                        CategoryId = categoryId,
                        CategoryName = info.CategoryNameEn,
                        PackageHeigth = info.PackageHeight,
                        PackageLength = info.PackageLength,
                        PackageWidth = info.PackageWidth,
                        ProductWeight = info.PackageWeight,
                        ProductPrice = RateHelper.Current.GetRateConverPrice(info.Price.GetValueOrDefault(), info.Currency, "USD", false),
                        ActivityPrice = RateHelper.Current.GetRateConverPrice(info.CostPrice.GetValueOrDefault(), info.Currency, "USD", false),
                        ProductDeteil = info.Detail,
                        Subject = info.Subject,
                        CagegoryProperty = categoryProperties.ToArray(),
                        PriceSkuList = skuPrices.ToArray(),
                        ProductImg = info.Images
                    };
                    FilterProperty(product);
                    result.Add(product);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Summarises SKU properties per name as comma-joined distinct values. Example: Color=Red,
        /// Color=Blue, Color=Red and Size=M give ",Red,Blue," and ",M,", trimmed to "Red,Blue" and
        /// "M". Null property entries are skipped, and a product without SKUs is left unchanged.
        /// </summary>
        public void FilterProperty(CaptureProduct captureProduct)
        {
            var skuList = captureProduct.PriceSkuList;
            if (captureProduct.PriceSkuList == null || skuList.Count() == 0)
            {
                return;
            }

            var filters = new List<ProductProperty>();
            foreach (var sku in skuList)
            {
                foreach (var property in sku.SkuPropertyList)
                {
                    if (property == null)
                    {
                        continue;
                    }

                    var exists = false;
                    foreach (var filter in filters)
                    {
                        if (filter.PropertyName == property.PropertyName)
                        {
                            // The wrapping commas make the test match whole values only: ",Dark
                            // Red," does not contain ",Red,".
                            if (!filter.PropertyValueName.Contains("," + property.PropertyValueName + ","))
                            {
                                filter.PropertyValueName = filter.PropertyValueName + property.PropertyValueName + ",";
                            }
                            exists = true;
                        }
                    }

                    if (!exists)
                    {
                        filters.Add(new ProductProperty
                        {
                            PropertyName = property.PropertyName,
                            PropertyValueName = "," + property.PropertyValueName + ","
                        });
                    }
                }
            }

            if (filters.Count != 0)
            {
                foreach (var filter in filters)
                {
                    filter.PropertyValueName = filter.PropertyValueName.Trim(',');
                }
                captureProduct.FilterSkuPropertys = filters.ToArray();
            }
        }

        /// <summary>
        /// Category attributes for this shop from the API. The last argument is passed as false.
        /// </summary>
        public ProductAttr[] GetAttrs(long categoryId)
        {
            return _productAPI.GetCategoryAttributes(CurrentShop, categoryId, false);
        }

        /// <summary>
        /// Saves one downloaded image under productPath as the section name, index+1, an
        /// underscore, 8 random characters and an extension. The path's own extension is kept only
        /// when the path ends in a dot followed by letters or spaces. Example: section sImg, index
        /// 2 and "x/a.png" give sImg3_ plus the random part plus ".png", while "x/a.png?w=1" falls
        /// back to ".jpg".
        /// </summary>
        public void SaveImage(DownLoadWatermark downLoad, string productPath, int index, string imagePath)
        {
            var extensionRegex = new Regex(@"\.[a-zA-Z\s]+$");
            var extension = Path.GetExtension(imagePath);
            if (string.IsNullOrWhiteSpace(extension) || !extensionRegex.IsMatch(imagePath))
            {
                extension = ".jpg";
            }

            var fileName = string.Format("{0}{1}_{2}{3}", downLoad, index + 1, StringUtility.BuildRandomString(8), extension);
            File.WriteAllBytes(Path.Combine(productPath, fileName), imagePath.DownloadImage().ConvertToJPG());
        }

        /// <summary>
        /// Two modes. With IsSaveAs, each product's chosen sections are exported into
        /// selectedPath\{LocalId}\{section} and the product itself is not saved; imageIndex runs on
        /// across all products and sections, so file numbers never restart. Otherwise each
        /// product's images are localised into its own image folder, remote ones downloaded, and
        /// the product is written to the store and its row in Datas replaced.
        /// </summary>
        public void DownloadProductImages(int[] productIds, DownLoadWatermark[] downLoad, string selectedPath, bool IsSaveAs, GTATask task)
        {
            if (IsSaveAs)
            {
                var imageIndex = 0;
                for (var i = 0; i < productIds.Length; i++)
                {
                    task.CheckIsPause();
                    task.Message = string.Format("正在下载第 {0}/{1} 个产品的网络图片…", i + 1, productIds.Length);

                    var product = QureyLocalProductById(productIds[i]);
                    var productPath = EnsureDirectory(Path.Combine(selectedPath, product.LocalId.ToString()));

                    if (downLoad.Contains(DownLoadWatermark.pImg))
                    {
                        var imagePath = EnsureDirectory(Path.Combine(productPath, "pImg"));
                        if (product.Images.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var image in product.Images)
                            {
                                if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                {
                                    SaveImage(DownLoadWatermark.pImg, imagePath, imageIndex, image.ImageUri);
                                    imageIndex++;
                                }
                            }
                        }
                    }

                    if (downLoad.Contains(DownLoadWatermark.sImg))
                    {
                        var imagePath = EnsureDirectory(Path.Combine(productPath, "sImg"));
                        if (product.SkuPrices.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var sku in product.SkuPrices)
                            {
                                if (sku.ImageUrls.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var image in sku.ImageUrls)
                                    {
                                        if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                        {
                                            SaveImage(DownLoadWatermark.sImg, imagePath, imageIndex, image.ImageUri);
                                            imageIndex++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (downLoad.Contains(DownLoadWatermark.dImg) && !string.IsNullOrWhiteSpace(product.Description))
                    {
                        var imagePath = EnsureDirectory(Path.Combine(productPath, "dImg"));
                        product.Description = SaveHtmlImagesAs(product.Description, imagePath, ref imageIndex);
                    }

                    if (downLoad.Contains(DownLoadWatermark.bdImg) && !string.IsNullOrWhiteSpace(product.ShortDescription))
                    {
                        var imagePath = EnsureDirectory(Path.Combine(productPath, "bdImg"));
                        product.ShortDescription = SaveHtmlImagesAs(product.ShortDescription, imagePath, ref imageIndex);
                    }

                    // Exports only the first main image that has a non-blank URI.
                    if (downLoad.Contains(DownLoadWatermark.FirstPImg))
                    {
                        var imagePath = EnsureDirectory(Path.Combine(productPath, "FirstPImg"));
                        if (product.Images.IsEmptyAndGreaterThanZero())
                        {
                            var firstImage = product.Images.FirstOrDefault(image => !string.IsNullOrWhiteSpace(image?.ImageUri));
                            if (firstImage != null)
                            {
                                SaveImage(DownLoadWatermark.pImg, imagePath, imageIndex, firstImage.ImageUri);
                            }
                        }
                    }
                }

                task.Message = string.Format("已经下载完成 {0} 个产品的网络图片", productIds.Length);
                return;
            }

            for (var i = 0; i < productIds.Length; i++)
            {
                task.CheckIsPause();
                task.Message = string.Format("正在下载第 {0}/{1} 个产品的网络图片…", i + 1, productIds.Length);

                var product = QureyLocalProductById(productIds[i]);
                DownloadProductImages(product, true, downLoad);
                _productDAL.UpdateProduct(product);

                var simply = LazadaProductSimply.ProductConverSimply(product);
                Datas.InsertOrReplaceForThread(simply, (x, y) => x.ProLocalId == y.ProLocalId);
            }

            task.Message = string.Format("已经下载完成 {0} 个产品的网络图片", productIds.Length);
        }

        /// <summary>
        /// Saves each non-blank img src and advances the shared index. The returned HTML is
        /// re-serialised, but its src attributes are unchanged.
        /// </summary>
        private string SaveHtmlImagesAs(string html, string imagePath, ref int imageIndex)
        {
            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            htmlDoc.LoadHtml(html);
            var nodes = htmlDoc.DocumentNode.SelectNodes("//img");
            if (nodes == null)
            {
                return html;
            }

            foreach (var node in nodes)
            {
                var imageUrl = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    SaveImage(DownLoadWatermark.sImg, imagePath, imageIndex, imageUrl);
                    imageIndex++;
                }
            }

            return htmlDoc.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// Creates the folder if missing and returns the path, so calls can be chained into
        /// Path.Combine.
        /// </summary>
        private static string EnsureDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Points a product's image references at files under its own folder, one subfolder per
        /// section (PImg, MImg, SImg, DImg, SDImg), and a null downLoad means every section. With
        /// isDownload, remote images are fetched; without it only local files are copied or
        /// watermarked and remote URLs remain. Each section passes its own image-type label, and
        /// watermarking happens only for labels listed in the shop's settings. The product is
        /// changed in place and the caller saves it.
        /// </summary>
        public void DownloadProductImages(LazadaProduct product, bool isDownload, DownLoadWatermark[] downLoad = null)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            var productPath = EnsureDirectory(GetProductImagePath(product.ProductIdentity));
            var watermark = JSON.GTA.BLL.ImageWaterMark.EnsureInstance(CurrentShop);

            if (product.Images.IsEmptyAndGreaterThanZero() && (downLoad == null || downLoad.Contains(DownLoadWatermark.pImg)))
            {
                var imagePath = EnsureDirectory(Path.Combine(productPath, "PImg"));
                // A new array of the same length keeps image positions. Blank entries pass through
                // SaveProImage unchanged.
                var images = new LazadaProImage[product.Images.Length];
                for (var index = 0; index < product.Images.Length; index++)
                {
                    images[index] = SaveProImage(product.Images[index], string.Format("PImg{0}_", index + 1), imagePath,
                        isDownload, watermark, "主图", product.GetMinPrice());
                }
                product.Images = images;
            }

            if (downLoad == null || downLoad.Contains(DownLoadWatermark.MImg))
            {
                var imagePath = EnsureDirectory(Path.Combine(productPath, "MImg"));
                if (!LinqExtension.IsEmpty(product.PromotionLongImage))
                {
                    product.PromotionLongImage = SaveImageFrom(product.PromotionLongImage, "MImgLongImage_", imagePath,
                        isDownload, watermark, "营销图", product.GetMinPrice());
                }
                if (!LinqExtension.IsEmpty(product.PromotionSquareImage))
                {
                    product.PromotionSquareImage = SaveImageFrom(product.PromotionSquareImage, "MImgSquareImage_", imagePath,
                        isDownload, watermark, "营销图", product.GetMinPrice());
                }
            }

            if (product.SkuPrices != null && product.SkuPrices.Any() && (downLoad == null || downLoad.Contains(DownLoadWatermark.sImg)))
            {
                var imagePath = EnsureDirectory(Path.Combine(productPath, "SImg"));
                foreach (var sku in product.SkuPrices)
                {
                    if (sku.ImageUrls != null && sku.ImageUrls.Any())
                    {
                        var images = new LazadaProImage[sku.ImageUrls.Length];
                        for (var index = 0; index < sku.ImageUrls.Length; index++)
                        {
                            images[index] = SaveProImage(sku.ImageUrls[index], string.Format("SImg{0}_", index + 1), imagePath,
                                isDownload, watermark, "SKU图片", product.GetMinPrice());
                        }
                        sku.ImageUrls = images;

                        // The colour thumbnail is localised only for SKUs that have images.
                        sku.ColorThumbnail = SaveProImage(sku.ColorThumbnail, "SImg10_", imagePath,
                            isDownload, watermark, "SKU图片", product.GetMinPrice());
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(product.Description) && (downLoad == null || downLoad.Contains(DownLoadWatermark.dImg)))
            {
                var imagePath = EnsureDirectory(Path.Combine(productPath, "DImg"));
                product.Description = SaveHtmlImages(product.Description, "DImg", imagePath, isDownload, watermark, product.GetMinPrice());
            }

            if (!string.IsNullOrWhiteSpace(product.ShortDescription) && (downLoad == null || downLoad.Contains(DownLoadWatermark.bdImg)))
            {
                var imagePath = EnsureDirectory(Path.Combine(productPath, "SDImg"));
                product.ShortDescription = SaveHtmlImages(product.ShortDescription, "SDImg", imagePath, isDownload, watermark, product.GetMinPrice());
            }
        }

        /// <summary>
        /// A null or blank image is returned as is, with no file written. Otherwise a new image
        /// object gets the saved path and keeps the upload flag and message.
        /// </summary>
        private LazadaProImage SaveProImage(LazadaProImage image, string prefixName, string imagePath, bool isDownload,
            JSON.GTA.BLL.ImageWaterMark watermark, string imageType, double minPrice)
        {
            if (string.IsNullOrWhiteSpace(image?.ImageUri))
            {
                return image;
            }

            return new LazadaProImage(SaveImageFrom(image.ImageUri, prefixName, imagePath, isDownload, watermark, imageType, minPrice))
            {
                IsUploadFailed = image.IsUploadFailed,
                Message = image.Message
            };
        }

        /// <summary>
        /// Each non-blank img is saved with the prefix and a running counter, and its src is
        /// replaced by the HTML-encoded new path. A watermark attribute on the tag is removed after
        /// saving. HTML without img tags is returned unchanged.
        /// </summary>
        private string SaveHtmlImages(string html, string prefixName, string imagePath, bool isDownload,
            JSON.GTA.BLL.ImageWaterMark watermark, double minPrice)
        {
            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            htmlDoc.LoadHtml(html);
            var nodes = htmlDoc.DocumentNode.SelectNodes("//img");
            if (nodes == null)
            {
                return html;
            }

            var index = 0;
            foreach (var node in nodes)
            {
                var imageUrl = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                if (string.IsNullOrWhiteSpace(imageUrl))
                {
                    continue;
                }

                var hasWatermark = node.GetAttributeValue("watermark", false);
                index++;
                imageUrl = SaveImageFrom(imageUrl, string.Format("{0}{1}_", prefixName, index + 1), imagePath,
                    isDownload, watermark, "描述图片", minPrice);
                node.SetAttributeValue("src", HttpUtility.HtmlEncode(imageUrl));
                if (hasWatermark)
                {
                    node.Attributes.Remove("watermark");
                }
            }

            return htmlDoc.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// Copies one image into saveUrl and returns the new path, or returns imgUrl unchanged.
        /// Local files are watermarked into a new file when the settings list this imageType and
        /// imgUrl does not contain saveUrl; otherwise they are copied when the file exists and
        /// imgUrl does not contain saveUrl. Remote images are downloaded with WebClient only when
        /// isDownload is true. A blank URL or file name throws.
        /// </summary>
        public string SaveImageFrom(string imgUrl, string fileName, string saveUrl, bool isDownload, JSON.GTA.BLL.ImageWaterMark watermark, string imageType, double minPrice)
        {
            if (string.IsNullOrWhiteSpace(imgUrl))
            {
                throw new Exception("待下载图片地址为空!");
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new Exception("未指定新保存图片名称!");
            }

            // The extension is taken from the URL before any query string: "a/b.png?w=1" gives
            // ".png"; with none, GetNewFileName uses ".jpg".
            var newFileName = GetNewFileName(saveUrl, fileName, Path.GetExtension(imgUrl.Split('?')[0]));

            Uri imageUri;
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out imageUri))
            {
                if (imageUri.IsFile)
                {
                    if (watermark.Setting != null)
                    {
                        var imageTypes = watermark.Setting.ImagePeciess;
                        if (imageTypes != null && imageTypes.Contains(imageType) && !imgUrl.Contains(saveUrl))
                        {
                            using (var watermarker = new Watermarker(imageUri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                            {
                                watermarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName, minPrice);
                            }

                            return newFileName;
                        }
                    }

                    if (File.Exists(imageUri.LocalPath) && !imgUrl.Contains(saveUrl))
                    {
                        File.Copy(imageUri.LocalPath, newFileName);
                        return newFileName;
                    }
                }
                else if (isDownload)
                {
                    using (var client = new WebClient())
                    {
                        File.WriteAllBytes(newFileName, client.DownloadData(imageUri));
                        return newFileName;
                    }
                }
            }

            return imgUrl;
        }

        /// <summary>
        /// Builds the prefix, 8 random characters and the extension (".jpg" when blank), and
        /// retries until no file of that name exists, so a new copy never overwrites an earlier
        /// one.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            var extension = string.IsNullOrWhiteSpace(extensionName) ? ".jpg" : extensionName;
            string fileName;
            do
            {
                fileName = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + extension);
            } while (File.Exists(fileName));

            return fileName;
        }

        /// <summary>
        /// Root folder plus identity. Callers pass a non-null identity, because Path.Combine
        /// rejects null.
        /// </summary>
        public string GetProductImagePath(string productIdentity)
        {
            return Path.Combine(_imageRootPath, productIdentity);
        }

        /// <summary>
        /// Called after a successful publish. It deletes the files and folders of PImg, SImg, DImg
        /// and SDImg, while MImg and the product folder itself stay. A blank identity does nothing
        /// and returns true; file-system errors propagate to the caller.
        /// </summary>
        public bool DeleteProductLocalImage(string productIdentity)
        {
            if (string.IsNullOrWhiteSpace(productIdentity))
            {
                return true;
            }

            var productPath = GetProductImagePath(productIdentity);
            var folders = new List<string>
            {
                Path.Combine(productPath, "PImg"),
                Path.Combine(productPath, "SImg"),
                Path.Combine(productPath, "DImg"),
                Path.Combine(productPath, "SDImg")
            };

            foreach (var folder in folders)
            {
                if (Directory.Exists(folder))
                {
                    foreach (var file in Directory.GetFiles(folder))
                    {
                        File.Delete(file);
                    }
                    Directory.Delete(folder);
                }
            }

            return true;
        }

        /// <summary>
        /// Collects every problem, then throws one Exception with all messages joined by CRLF, or
        /// returns true. Even on failure it has side effects: prices are rounded, image upload
        /// flags and messages are set, and description HTML is rewritten with failure markers. It
        /// checks that the category exists and is a leaf, then covers SKU codes, spec names,
        /// multi-site fields, image validity, duplicate main images and description images.
        /// </summary>
        private bool Validation(LazadaProduct info)
        {
            if (info == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            var errors = new List<string>();

            var categories = _productCategoryBLL.SelectCategory(new long[] { info.CategoryId });
            if (categories.IsEmptyAndGreaterThanZero())
            {
                if (!categories.First().Leaf)
                {
                    errors.Add("该类目无效，重新选择新的类目！");
                }
            }
            else
            {
                errors.Add("该类目无效，请刷新类目后，重新选择新的类目！");
            }

            if (!string.IsNullOrWhiteSpace(info.Error))
            {
                errors.Add(info.Error);
            }

            var skuImages = new List<string>();
            if (info.SkuPrices != null && info.SkuPrices.Any())
            {
                // Counts each non-null SellerSku. Two SKUs both coded "A" are an error, as is a
                // code already used by another stored product whose LocalId differs from this one.
                var sellerSkus = info.SkuPrices.Where(o => o.SellerSku != null).GroupBy(s => s.SellerSku)
                    .ToDictionary(x => x.Key, x => x.Count());
                foreach (var sellerSku in sellerSkus)
                {
                    if (sellerSku.Value > 1 || _productDAL.ExistSellerSku(sellerSku.Key, info.LocalId))
                    {
                        errors.Add("商品编码（" + sellerSku.Key + "）重复！");
                    }
                }

                // Spec-name checks use only the first SKU's attributes. For products not yet
                // online, duplicate labels are judged from the first two attributes only.
                var attributes = info.SkuPrices[0].SkuAttributes;
                if (attributes.IsEmptyAndGreaterThanZero() && !info.ProductId.HasValue)
                {
                    if (attributes.Any(a => LinqExtension.IsEmpty(a.Label) || LinqExtension.IsEmpty(a.AttrName)))
                    {
                        errors.Add("规格名称不允许为空！");
                    }

                    if (attributes.Count > 1 && attributes[0].Label == attributes[1].Label)
                    {
                        errors.Add("规格名称不允许重复！");
                    }
                }

                if (attributes.IsEmptyAndGreaterThanZero() && info.IsMultiSite)
                {
                    // For multi-site publishing, an attribute whose label still equals its
                    // attribute name is reported.
                    if (attributes.Any(a => a.Label == a.AttrName))
                    {
                        errors.Add("同步发布其他站点时，规格名称不允许编辑！");
                    }
                }

                foreach (var sku in info.SkuPrices)
                {
                    // Prices are rounded to two decimals: 19.999 becomes 20 and 5.678 becomes
                    // 5.68.
                    sku.Price = Math.Round(sku.Price, 2);
                    if (sku.SpecialPrice.HasValue)
                    {
                        sku.SpecialPrice = Math.Round(sku.SpecialPrice.Value, 2);
                    }

                    if (info.IsMultiSite)
                    {
                        if (!sku.SpecialPrice.HasValue)
                        {
                            errors.Add("同步发布其他站点时，促销价必填！");
                        }
                        if (!sku.SpecialFromTime.HasValue)
                        {
                            errors.Add("同步发布其他站点时，促销开始时间必填！");
                        }
                        if (!sku.SpecialToTime.HasValue)
                        {
                            errors.Add("同步发布其他站点时，促销结束时间必填！");
                        }
                    }

                    if (sku.VenturesSkuPrice.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var venture in sku.VenturesSkuPrice)
                        {
                            if (venture.Price.HasValue)
                            {
                                venture.Price = Math.Round(venture.Price.Value, 2);
                            }
                            if (venture.SpecialPrice.HasValue)
                            {
                                venture.SpecialPrice = Math.Round(venture.SpecialPrice.Value, 2);
                            }
                        }
                    }

                    if (sku.ImageUrls.IsEmptyAndGreaterThanZero())
                    {
                        var skuName = "";
                        if (sku.SkuAttributes != null)
                        {
                            skuName = string.Join(";", sku.SkuAttributes.Select(t => t.AttrName + ":" + t.AttrValue));
                        }

                        skuImages.AddRange(sku.ImageUrls.Where(m => !string.IsNullOrEmpty(m.ImageUri)).Select(m => m.ImageUri));

                        foreach (var image in sku.ImageUrls)
                        {
                            var message = ValidationProImage(image);
                            if (!string.IsNullOrWhiteSpace(message))
                            {
                                errors.Add("商品规则" + skuName + "图片上传失败；原因：" + message);
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(sku.Error))
                    {
                        errors.Add(sku.Error);
                    }
                }
            }

            // Main images are required only when there are no SKU images either. An empty
            // main-image list with at least one SKU image passes.
            if (!info.Images.IsEmptyAndGreaterThanZero() && !skuImages.IsEmptyAndGreaterThanZero())
            {
                errors.Add("主图不能为空");
            }

            if (info.Images.IsEmptyAndGreaterThanZero())
            {
                // Each duplicated URI adds one error, so two different duplicated URIs add the
                // message twice.
                var imageCounts = info.Images.Where(o => o.ImageUri != null).GroupBy(s => s.ImageUri)
                    .ToDictionary(x => x.Key, x => x.Count());
                foreach (var imageCount in imageCounts)
                {
                    if (imageCount.Value > 1)
                    {
                        errors.Add("主图不能重复");
                    }
                }

                foreach (var image in info.Images)
                {
                    var message = ValidationProImage(image);
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        errors.Add("商品主图上传失败；原因：" + message);
                    }
                }
            }

            // Both descriptions are replaced by the marked-up HTML; a null description stays null.
            info.ShortDescription = ValidationDefailImg(info.ShortDescription, "简要描述", errors);
            info.Description = ValidationDefailImg(info.Description, "详情描述", errors);

            if (errors.Count > 0)
            {
                throw new Exception(string.Join("\r\n", errors));
            }

            return true;
        }

        /// <summary>
        /// Downloads and validates the image, then records the result on the image (IsUploadFailed
        /// and Message) for the UI. A blank URI returns null, counts as valid and leaves the flags
        /// untouched.
        /// </summary>
        private static string ValidationProImage(LazadaProImage image)
        {
            if (string.IsNullOrWhiteSpace(image.ImageUri))
            {
                return null;
            }

            var message = LazadaProImage.ValidationImage(image.ImageUri.DownloadImage());
            if (!string.IsNullOrWhiteSpace(message))
            {
                image.IsUploadFailed = true;
                image.Message = message;
            }
            else
            {
                image.IsUploadFailed = false;
                image.Message = string.Empty;
            }

            return message;
        }

        /// <summary>
        /// For each non-blank img, a passing image gets its src re-encoded, and any failure class
        /// and title are removed. A failing image gets the failure class, the encoded reason as
        /// title and the raw src, and a list entry naming the section and URL is added.
        /// </summary>
        private string ValidationDefailImg(string description, string content, List<string> errorList)
        {
            if (description == null)
            {
                return null;
            }

            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            htmlDoc.LoadHtml(description);
            var nodes = htmlDoc.DocumentNode.SelectNodes("//img");
            if (nodes != null)
            {
                foreach (var node in nodes)
                {
                    var imageUrl = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                    if (string.IsNullOrWhiteSpace(imageUrl))
                    {
                        continue;
                    }

                    var message = LazadaProImage.ValidationImage(imageUrl.DownloadImage());
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        node.SetAttributeValue("src", HttpUtility.HtmlEncode(imageUrl));
                        if (node.GetAttributeValue("class", string.Empty) == DetailUploadFailClassName)
                        {
                            node.Attributes.Remove("class");
                            node.Attributes.Remove("title");
                        }
                    }
                    else
                    {
                        var className = node.GetAttributeValue("class", string.Empty);
                        if (!string.IsNullOrWhiteSpace(className) && className == DetailUploadFailClassName)
                        {
                            node.SetAttributeValue("title", string.Empty);
                        }
                        node.SetAttributeValue("class", DetailUploadFailClassName);
                        node.SetAttributeValue("title", HttpUtility.HtmlEncode(message));
                        node.SetAttributeValue("src", imageUrl);
                        errorList.Add(content + "图片上传失败，链接：" + imageUrl + "；原因：" + message);
                    }
                }
            }

            return htmlDoc.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// Runs a quality diagnosis through ThreadProxy.Execute, with a callback that shows any
        /// error. It counts main and SKU images that fail AliDiagnosis.ImageVerify, and required
        /// category attributes that are missing or blank; attributes are only checked when the
        /// product has some. Each count then adds or removes a diagnostic mark on the product's
        /// row, through AddMark or RemoveMark, so the store is written too.
        /// </summary>
        private void retrieveProduct(LazadaProduct latestProduct)
        {
            if (latestProduct == null)
            {
                return;
            }

            JSON.GTA.Utilities.ThreadProxy.Execute(() =>
            {
                var diagnosis = new AliDiagnosis();

                var images = latestProduct.Images;
                if (images != null && images.Length != 0)
                {
                    var lowQualityImages = new Dictionary<int, string>();
                    var message = "";
                    for (var index = 0; index < images.Length; index++)
                    {
                        if (images[index] != null && !AliDiagnosis.ImageVerify(images[index].ImageUri, ref message, ShopType.Alliexpress, 0))
                        {
                            if (!string.IsNullOrEmpty(message))
                            {
                                diagnosis.ImageErr++;
                            }
                            diagnosis.ImagesNumber++;
                            // Keys are 1-based positions in the main image array, so a failing
                            // third image is stored under key 3.
                            lowQualityImages.Add(index + 1, images[index].ImageUri);
                        }
                    }

                    if (lowQualityImages.Any())
                    {
                        diagnosis.LowQualityImage = lowQualityImages;
                    }
                }

                if (latestProduct.SkuPrices != null)
                {
                    var skuImages = new List<LazadaProImage>();
                    if (latestProduct.SkuPrices.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var sku in latestProduct.SkuPrices)
                        {
                            if (sku.ImageUrls.IsEmptyAndGreaterThanZero())
                            {
                                skuImages.AddRange(sku.ImageUrls.Where(image => image.ImageUri != null));
                            }
                        }
                    }

                    if (skuImages.Count > 0)
                    {
                        var lowQualityAttrImages = new Dictionary<int, string>();
                        var message = "";
                        // SKU images are numbered 1-based across all SKUs in order: with two
                        // images on the first SKU, the second SKU's first image is number 3.
                        for (var index = 0; index < skuImages.Count; index++)
                        {
                            if (skuImages[index] != null && !AliDiagnosis.ImageVerify(skuImages[index].ImageUri, ref message, ShopType.Alliexpress, 1))
                            {
                                if (!string.IsNullOrEmpty(message))
                                {
                                    diagnosis.ImageErr++;
                                }
                                diagnosis.AttrImagesNumber++;
                                lowQualityAttrImages.Add(index + 1, skuImages[index].ImageUri);
                            }
                        }

                        if (lowQualityAttrImages.Any())
                        {
                            diagnosis.LowQualityAttrImage = lowQualityAttrImages;
                        }
                    }
                }

                var attrs = new ProductAttr[0];
                try
                {
                    // A failed attribute lookup leaves an empty array, so no required attributes
                    // are counted.
                    attrs = _productCategoryBLL.GetAttrs(latestProduct.CategoryId);
                }
                catch (Exception)
                {
                }

                foreach (var attr in attrs)
                {
                    var attrName = attr as ProductAttrName;
                    if (attrName != null && attrName.IsRequired && latestProduct.LazadaAttributes.IsEmptyAndGreaterThanZero())
                    {
                        var attribute = latestProduct.LazadaAttributes.FirstOrDefault(o => o.AttrName == attrName.Name);
                        if (attribute == null || string.IsNullOrWhiteSpace(attribute.AttrValue))
                        {
                            diagnosis.ReqNumber++;
                        }
                    }
                }

                // The row is found by local id. A product not in Datas gets no diagnostic marks.
                var simply = Datas.FirstOrDefaultForThread(s => s.ProLocalId == latestProduct.LocalId);
                if (simply != null)
                {
                    UpdateDiagnosisMark(simply, 288304, diagnosis.ImagesNumber);
                    UpdateDiagnosisMark(simply, 288303, diagnosis.ReqNumber);
                    UpdateDiagnosisMark(simply, 288305, diagnosis.AttrGeneralNumber);
                    UpdateDiagnosisMark(simply, 288337, diagnosis.KeyNumber);
                    UpdateDiagnosisMark(simply, 288338, diagnosis.AttrImagesNumber);

                    Datas.InsertOrReplaceForThread(simply, (x, y) => x.ProLocalId == y.ProLocalId);
                }
            }, result =>
            {
                if (result.HasError)
                {
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            });
        }

        /// <summary>
        /// A positive count adds the mark, or refreshes it with a new timestamp, since AddMark
        /// replaces an entry with the same SeqId. A zero count removes the mark only when the row
        /// carries it, which avoids a store write otherwise.
        /// </summary>
        private void UpdateDiagnosisMark(LazadaProductSimply simply, int seqId, int count)
        {
            var mark = JSON.GTA.BLL.MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == seqId);
            if (count > 0)
            {
                AddMark(new[] { simply }, mark);
            }
            else if (simply.Marks != null && simply.Marks.Contains(s => s.SeqId == seqId))
            {
                Dictionary<long, IList<MemberMark>> removedMarks;
                RemoveMark(new[] { simply }, mark, out removedMarks);
            }
        }
    }
}
