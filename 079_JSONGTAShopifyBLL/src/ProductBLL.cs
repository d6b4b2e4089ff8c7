/*
 * Manages one shop's Shopify products on the local side. A per-shop instance loads product
 * summaries from the data layer into an observable list, keeps the search tree's counts in step
 * with that list, and filters it by the selected search node and typed keywords. Sync methods pull
 * products from the Shopify API, either page by page or by id, and pass each one through
 * SaveOrUpdateLocalProduct. That method matches an existing local row, copies images into a folder
 * named by ProductIdentity, writes to the data layer and updates the list. Release, listing, draft
 * and Excel export methods build on the same save path and run inside queued GTATask jobs.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Excel;
using JSON.GTA.Shopify.API;
using JSON.GTA.Shopify.DAL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using JSON.GTA.ControlLibrary;
using System.Web.Security;

#pragma warning disable 1591

namespace JSON.GTA.Shopify.BLL
{
    /// <summary>
    /// Instances come only from CreateInstance, because the constructor is private. Change
    /// notification covers SelectedSearchItem, IsWait, WaitMessage, Datas and ExportSheet, so bound
    /// views follow them.
    /// </summary>
    public class ProductBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds one instance per ShopId. The dictionary is also the lock object in CreateInstance,
        /// and nothing in this class removes entries from it.
        /// </summary>
        private static readonly Dictionary<long, ProductBLL> _instance = new Dictionary<long, ProductBLL>();

        /// <summary>
        /// The field: target puts NonSerialized on the delegate field, so subscribers are not
        /// carried along if the object is serialized.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// The explicit accessors store handlers in _propertyChanged, which lets OnPropertyChanged
        /// invoke that field directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private readonly IProductDAL _productDAL = null;
        private readonly ProductAPI _productAPI = null;
        /// <summary>
        /// Raises PropertyChanged with this instance as sender; it does nothing when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Runs in a fixed order: shop, data layer, API client, image root, wait state, then the
        /// search tree. Setting the default search node inside InitSearchRoot already runs Search,
        /// but no Refresh handler can be attached yet. The product load is started last.
        /// </summary>
        private ProductBLL(GTA.Entity.OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            _productDAL = DALFactory.EnsureInstance.CreateProductDAL(currentShop);
            _productAPI = ProductAPI.Current;
            _imageRootPath = currentShop.GetPlatformImagePath();
            IsWait = true;
            InitSearchRoot(currentShop);
            WaitMessage = "正在初始化产品数据，请稍后...";
            LoadedProducts += ProductBLL_LoadedProducts;
            // InitLoadProductList fills Datas, and DefaultCallBack then clears the wait state,
            // raises LoadedProducts and shows any error.
            ThreadProxy.Execute(new Action(InitLoadProductList), DefaultCallBack);
            LoadedProducts -= ProductBLL_LoadedProducts;
        }
        private void InitLoadProductList()
        {
            // Assigning through the Datas setter recounts the search tree and subscribes to
            // collection changes, so counts are ready as soon as the list exists.
            Datas = new ObservableCollection<ShopifyProductSimply>(_productDAL.GetAllProSimplys());
            WatermarkTemplateDefaultBLL.EnsureInstance(CurrentShop);
            // The currency is fetched only when the shop has none. Any exception is swallowed. If
            // GetCurrency succeeds but UpdateCurrency fails, Currency still keeps the fetched
            // value locally.
            if (string.IsNullOrWhiteSpace(CurrentShop.Currency))
            {
                try
                {
                    CurrentShop.Currency = _productAPI.GetCurrency(CurrentShop);
                    ApiClient.GetShopClient().UpdateCurrency(CurrentShop.Currency, CurrentShop.ShopIdentity);
                }
                catch (Exception) { }
            }
        }
        private void ProductBLL_LoadedProducts(object sender, EventArgs e)
        {
            // Datas is still null if the load failed before it was assigned, so counting is
            // skipped in that case.
            if (Datas != null)
            {
                IninCount();
                Datas.CollectionChanged += SummaryProducts_CollectionChanged;
            }
        }
        /// <summary>
        /// 自定义模糊搜索
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Filter(object value)
        {
            // A full ShopifyProduct is reduced to its summary first, so both types are filtered by
            // the same rules. Any other value type is rejected at the end.
            var info = value as ShopifyProductSimply;
            if (info == null && (value is ShopifyProduct))
            {
                info = ShopifyProductSimply.ProductConverSimply(value as ShopifyProduct);
            }
            if (info != null)
            {
                // A null selected node lets every item through this stage. Otherwise the node's
                // own Filter must accept the item before any keyword is checked.
                if (this.SelectedSearchItem == null || this.SelectedSearchItem.Filter(info))
                {
                    if (this.HasSearch)
                    {
                        // An item matches when any numeric key equals its LocalId or its
                        // ProductId. For example, searching "123" accepts the item whose LocalId
                        // is 123 or whose ProductId is 123.
                        if (_searchIds != null)
                        {
                            if (_searchIds.Contains(info.LocalId) || (info.ProductId != null && _searchIds.Contains(info.ProductId.Value)))
                            {
                                return true;
                            }
                        }
                        // Every key, numeric ones included, is also matched as a case-insensitive
                        // substring of Subject. So the key "12" also accepts a subject such as
                        // "Model 12X". Items with a null Subject can only match by id.
                        foreach (string s in _searchKeys)
                        {
                            if (info.Subject != null && info.Subject.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // With no active search, the selected node alone decides.
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 业务逻辑模糊搜索
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual bool Filter(ShopifyProductSimply value)
        {
            // This base version accepts every item. It is separate from Filter(object), which
            // applies the node and keyword rules by itself.
            return true;
        }

        /// <summary>
        /// Raised by DefaultCallBack once the initial load ends, whether it succeeded or failed.
        /// </summary>
        public event EventHandler LoadedProducts;
        private void OnLoadedProducts()
        {
            if (LoadedProducts != null)
            {
                LoadedProducts(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Keeps the search tree's counts in step with Datas. Added items are counted up and
        /// removed items counted down. Move and Replace do both, so replacing one summary whose
        /// status changed shifts its count from the old node to the new one.
        /// </summary>
        private void SummaryProducts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CountBatchCalc(e.NewItems, true); break;
                case NotifyCollectionChangedAction.Remove:
                    CountBatchCalc(e.OldItems, false); break;
                case NotifyCollectionChangedAction.Move:
                    CountBatchCalc(e.OldItems, false);
                    CountBatchCalc(e.NewItems, true);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    CountBatchCalc(e.OldItems, false);
                    CountBatchCalc(e.NewItems, true);
                    break;
                // Reset, as raised by Clear, carries no item lists, so every count is rebuilt from
                // the whole collection.
                default:
                    IninCount();
                    break;
            }
            // Forwards the change with this instance as sender, after the counts are already
            // updated.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;
        private void IninCount()
        {
            // Counts must be cleared first; counting Datas again without clearing would double
            // every node.
            SearchRoot.CountClear();
            CountBatchCalc(Datas, true);
        }
        private void CountBatchCalc(IEnumerable items, bool isAdd = true)
        {
            CountBatchCalc(this.SearchRoot, items, isAdd);
        }
        /// <summary>
        /// Each item is cast with as, so an entry that is not a ShopifyProductSimply reaches
        /// CountCalc as null.
        /// </summary>
        private void CountBatchCalc(SearchItem searchItem, IEnumerable items, bool isAdd = true)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    searchItem.CountCalc(item as ShopifyProductSimply, isAdd);
                }
            }
        }
        private void InitSearchRoot(GTA.Entity.OnlineShop currentShop)
        {
            _searchRoot = ProductSearchItem.CreateRootSearchItem(currentShop);
            // Picks the first child of the root's third child as the default node. This needs the
            // root from CreateRootSearchItem to have at least three children and that child to
            // have one. Setting it through the property marks it selected and runs an empty
            // search.
            this.SelectedSearchItem = _searchRoot.ChildNodes[2].ChildNodes[0];
        }
        /// <summary>
        /// 搜索的所有条件根节点
        /// </summary>
        public ProductSearchItem SearchRoot
        {
            get
            {
                return _searchRoot;
            }
        }
        private ProductSearchItem _searchRoot;
        private SearchItem _selectedSearchItem;
        /// <summary>
        /// 当前选中的条件
        /// </summary>
        public SearchItem SelectedSearchItem
        {
            get
            {
                return _selectedSearchItem;
            }
            set
            {
                // A null value keeps the previous node, but the text search is still cleared and
                // the change is still announced.
                if (value != null)
                {
                    this._selectedSearchItem = value;
                    if (!this._selectedSearchItem.IsSelected)
                    {
                        this._selectedSearchItem.IsSelected = true;
                    }
                }
                // Changing the node always drops any typed keywords: an empty search sets
                // HasSearch to false and raises Refresh.
                this.Search(string.Empty, false);
                this.OnPropertyChanged("SelectedSearchItem");
            }
        }
        /// <summary>
        /// _searchIds holds the keys that parse as long, and _searchKeys holds all keys. Both keep
        /// their last values after a search is cleared, but Filter ignores them while _hasSearch is
        /// false.
        /// </summary>
        private long[] _searchIds;
        private string[] _searchKeys;
        private bool _hasSearch;
        /// <summary>
        /// 有搜索
        /// </summary>
        public bool HasSearch
        {
            get
            {
                return _hasSearch;
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="searchText"></param>
        public void Search(string searchText, bool isSingle)
        {
            // Worked example with isSingle false: "abc 123，x" gives the keys abc, 123 and x, and
            // the ids [123]. With isSingle true, the whole trimmed text is one key and becomes an
            // id only if all of it parses as a long.
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                if (isSingle)
                {
                    _searchKeys = new string[] { searchText.Trim() };
                }
                else
                {
                    // Splits on space, ASCII comma and full-width comma, and drops empty parts. So
                    // "a,,b" gives two keys, while text made only of separators gives no keys:
                    // HasSearch becomes true and Filter then matches nothing.
                    _searchKeys = searchText.Split(new char[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                }
                List<long> ids = new List<long>();
                foreach (string k in _searchKeys)
                {
                    long number;
                    // Each key is trimmed before parsing. Non-numeric keys are kept only in
                    // _searchKeys.
                    if (long.TryParse(k.Trim(), out number))
                    {
                        ids.Add(number);
                    }
                }
                _searchIds = ids.ToArray();
                _hasSearch = true;
            }
            else
            {
                _hasSearch = false;
            }
            // Refresh is raised on every call, including when the search is cleared.
            OnRefresh();
        }

        /// <summary>
        /// 设置标题，是否显示加载UI,按钮是否使能
        /// </summary>
        public event EventHandler Refresh;
        /// <summary>
        /// 搜索刷新额外事件
        /// </summary>
        protected void OnRefresh()
        {
            if (Refresh != null)
            {
                Refresh(this, EventArgs.Empty);
            }
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // The wait state is cleared and LoadedProducts is raised before any error message is
            // shown, so handlers run even after a failed load.
            IsWait = false;
            WaitMessage = string.Empty;
            OnLoadedProducts();
            if (result.HasError)
            {
                UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
            }
        }

        public IEnumerable<string> GetUsedDetailByLocalIds(int[] v)
        {
            // Passes the local ids straight to the data layer and returns its result unchanged.
            return this._productDAL.GetUsedDetailByLocalIds(v);
        }

        public static ProductBLL CreateInstance(GTA.Entity.OnlineShop currentShop)
        {
            // Construction happens inside the lock, so concurrent callers for the same ShopId
            // share one instance. Later calls return the cached instance whatever shop object they
            // pass.
            lock (_instance)
            {
                ProductBLL p = null;
                if (!_instance.TryGetValue(currentShop.ShopId, out p))
                {
                    p = new ProductBLL(currentShop);
                    _instance[currentShop.ShopId] = p;
                }
                return p;
            }
        }

        public GTA.Entity.OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Starts true. Both this and WaitMessage raise PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        public bool IsWait
        {
            get
            {
                return _isWait;
            }
            set
            {
                if (_isWait != value)
                {
                    _isWait = value;
                    OnPropertyChanged("IsWait");
                }
            }
        }
        public string WaitMessage
        {
            get
            {
                return this._waitMessage;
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

        private bool _isWait = true;
        private string _waitMessage = "数据正在努力加载...";
        private ObservableCollection<ShopifyProductSimply> _datas;
        /// <summary>
        /// Assigning the same reference does nothing. A new collection triggers a recount of the
        /// search tree and a CollectionChanged subscription; reading Datas.CollectionChanged here
        /// returns the newly stored collection.
        /// </summary>
        public ObservableCollection<ShopifyProductSimply> Datas
        {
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
                    IninCount();
                    Datas.CollectionChanged += SummaryProducts_CollectionChanged;
                }
            }
        }

        public bool DeleteProduct(ShopifyProductSimply[] proSimply)
        {
            int sum = proSimply.Length;
            // The data layer deletes all rows in one call. The list is touched only if that call
            // returns true, and a false result leaves Datas unchanged.
            var result = _productDAL.DeleteProduct(proSimply.Select(s => s.LocalId).ToArray());
            if (result)
            {
                // Removes items one at a time and reports progress. For 3 items, WaitMessage reads
                // 1/3, 2/3, then 3/3.
                for (int i = 0; i < proSimply.Length; i++)
                {

                    this.WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, sum);
                    this.Datas.RemoveForThread(proSimply[i]);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据产品本地ID获取产品信息
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public ShopifyProduct QureyLocalProductById(int localId)
        {
            return _productDAL.GetOneProductByLocalId(localId);
        }
        /// <summary>
        /// 根据产品本地ID获取产品信息
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public ShopifyProduct[] QureyLocalProductById(int[] localId)
        {
            return _productDAL.GetOneProductByLocalId(localId);
        }
        /// <summary>
        /// 下载产品
        /// </summary>
        public GTATask DownloadProduct(bool isCover)
        {
            // IsDownloadProductIng lets only one full sync run per instance. A second request
            // shows a message and returns null. The flag is cleared when the task raises
            // TaskCompleted.
            if (!this.IsDownloadProductIng)
            {
                this.IsDownloadProductIng = true;
                // The task runs DownloadAll with isCover as its argument; the title is formatted
                // from Lang.SyncAllProducts and the shop.
                var task = new GTATask(string.Format(Lang.SyncAllProducts, this.CurrentShop), new Action<bool, GTATask>(DownloadAll), true, true, isCover);
                TaskEngine.AddTask(task);
                task.TaskCompleted += Task_TaskCompleted;
                return task;
            }
            UserInterfaceFactory.Message.ShowMessage("正在同步产品，不可重复操作！");
            return null;
        }

        private void Task_TaskCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.IsDownloadProductIng = false;
        }

        private bool IsDownloadProductIng;
        /// <summary>
        /// 下载所有产品
        /// </summary>
        public void DownloadAll(bool isCover, GTATask task)
        {
            // Requests pages of 50. The API fills nextPageInfo by reference, and the loop
            // continues while that value is not blank. For example, 120 products arrive as pages
            // of 50, 50 and 20 when the cursor is blank after the last page.
            var pagesize = 50;
            var error = 0;
            var success = 0;
            string nextPageInfo = string.Empty;
            do
            {
                var dtoList = _productAPI.GetProductInfoList(pagesize, this.CurrentShop, ref nextPageInfo);
                if (dtoList.Any())
                {
                    // An exception on one product counts as a failure and does not stop the loop.
                    // CheckIsPause runs once per product, and the running counts go to
                    // task.Message.
                    foreach (ShopifyProduct dto in dtoList)
                    {
                        try
                        {
                            SaveOrUpdateLocalProduct(dto, isCover);
                            success++;
                        }
                        catch
                        {
                            error++;
                        }
                        task.CheckIsPause();
                        task.Message = string.Format("正在同步所有产品...成功数量：{0} 失败数量：{1}", success, error);
                    }
                }
            } while (!string.IsNullOrWhiteSpace(nextPageInfo));
            // The final message reports the total successes and failures across all pages.
            task.Message = string.Format("产品同步完成...成功数量：{0} 失败数量：{1}", success, error);
        }
        /// <summary>
        /// 按产品ID下载产品
        /// </summary>
        /// <param name="productIds"></param>
        /// <param name="task"></param>
        public void DownloadByProductIds(long[] productIds, GTATask task)
        {
            // A null array does nothing. Each id is fetched alone. A null result or an exception
            // marks it failed, but only exceptions add text to errorMsg.
            if (productIds != null)
            {
                List<long> failSyncProIds = new List<long>();
                List<string> errorMsg = new List<string>();
                foreach (var id in productIds)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        // IndexOf returns the first position of the id, so a duplicate id shows
                        // the progress number of its first occurrence.
                        task.Message = string.Format("当前进度{0}/{1},同步产品{2}", productIds.IndexOf(id) + 1, productIds.Length, id);
                    }
                    try
                    {
                        var dbProduct = _productAPI.GetProudctInfo(id, CurrentShop);
                        if (dbProduct != null)
                        {
                            SaveOrUpdateLocalProduct(dbProduct);
                        }
                        else
                        {
                            failSyncProIds.Add(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        failSyncProIds.Add(id);
                        errorMsg.Add(ex.Message);
                    }
                }
                // With 5 ids and 2 failures, the message reports 5 in total, 3 succeeded and 2
                // failed, followed by the exception texts one per line.
                if (failSyncProIds.Count < 1)
                {
                    task.Message = "同步完成";
                }
                else
                {
                    task.Message = string.Format("同步执行完成，同步产品数量[{0}] 成功[{1}]/失败[{2}]{3}失败详情:{4}{5}",
                        productIds.Length, productIds.Length - failSyncProIds.Count, failSyncProIds.Count,
                        Environment.NewLine, Environment.NewLine, string.Join(Environment.NewLine, errorMsg));
                }
                failSyncProIds = null;
                errorMsg = null;
            }
        }

        /// <summary>
        /// 通过选择的productMimple下载指定的产品
        /// </summary>
        /// <param name="proSimples"></param>
        /// <param name="task"></param>
        public void DownloadSelectProductByProSimply(ShopifyProductSimply[] proSimples, GTATask task)
        {
            // Items without a ProductId are skipped and counted neither as success nor as failure.
            // The final message lists only the ProductIds that failed.
            if (proSimples != null)
            {
                List<long> failSyncProIds = new List<long>();
                foreach (var proSimple in proSimples)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        task.Message = string.Format("同步产品" + proSimple.Subject);
                    }
                    try
                    {
                        if (!proSimple.ProductId.HasValue)
                        {
                            continue;
                        }
                        var dbProduct = _productAPI.GetProudctInfo(proSimple.ProductId.Value, CurrentShop);
                        if (dbProduct != null)
                        {
                            SaveOrUpdateLocalProduct(dbProduct);
                        }
                        else
                        {
                            failSyncProIds.Add(proSimple.ProductId.Value);
                        }
                    }
                    catch (Exception)
                    {
                        // ProductId has a value here, because items without one leave the loop
                        // before the API call.
                        failSyncProIds.Add(proSimple.ProductId.Value);
                    }
                }
                string errMsg = failSyncProIds.Any() ? Environment.NewLine + "失败产品ID：" + string.Join(",", failSyncProIds) : string.Empty;
                task.Message = string.Format("同步完成 失败{0}个 {1}", failSyncProIds.Count, errMsg);
                failSyncProIds = null;
            }
        }
        /// <summary>
        /// Validates the product, adjusts its local status, then saves it through
        /// SaveOrUpdateLocalProduct with isConver as the cover flag. Any failure is rethrown as a
        /// plain Exception carrying only the message, so the original type and stack trace are not
        /// kept.
        /// </summary>
        public bool EnsureLocalLatest(ShopifyProduct product, bool isConver = true, bool isVerifierError = true)
        {
            try
            {
                if (product == null)
                {
                    throw new Exception("产品信息不能为空!");
                }
                // The single & evaluates both sides. A product's Error text blocks saving only
                // when isVerifierError is true.
                if (!string.IsNullOrWhiteSpace(product.Error) & isVerifierError)
                {
                    throw new Exception(product.Error);
                }
                if (!product.Images.IsEmptyAndGreaterThanZero())
                {
                    throw new Exception("产品主图不能为空!");
                }
                // A draft becomes a normal local product with its ProductIdentity cleared, so the
                // save either reuses the identity of a match found by ProductId or generates a new
                // one. A local product that already has a ProductId becomes Released.
                if (product.LocalStatus == ProductLocalStatus.DraftBox)
                {
                    product.LocalStatus = ProductLocalStatus.AddLocal;
                    product.ProductIdentity = null;
                }
                else if (product.LocalStatus == ProductLocalStatus.AddLocal)
                {
                    if (product.ProductId.HasValue)
                    {
                        product.LocalStatus = ProductLocalStatus.Released;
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
        /// Matches an existing summary in Datas by LocalId and then by ProductId, settles
        /// ProductIdentity, copies images into that identity's folder, writes to the data layer,
        /// and updates Datas by LocalId. Returns true or throws.
        /// </summary>
        private bool SaveOrUpdateLocalProduct(ShopifyProduct product, bool isCover = true, bool isDownloadImg = false)
        {
            try
            {
                ShopifyProductSimply dbProduct = null;
                if (product.LocalId > 0)
                {
                    // LocalId 0 or less means the product has never been saved, so only the
                    // ProductId lookup can find a match.
                    dbProduct = Datas.FirstOrDefaultForThread(f => f.LocalId == product.LocalId);
                }
                if (dbProduct == null && product.ProductId != null)
                {
                    dbProduct = Datas.FirstOrDefaultForThread(f => f.ProductId == product.ProductId);
                    // This is assigned even when no summary matches. The identity then becomes
                    // null and a new one is generated below, so a product fetched by ProductId
                    // always takes the local row's identity or a fresh one.
                    product.ProductIdentity = dbProduct?.ProductIdentity;
                }
                if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                {
                    // A new identity is a GUID with its dashes removed, giving 32 hex characters.
                    // It also names the product's image folder.
                    product.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                }
                // Images are processed before the write, so the stored URLs point at the copied
                // files.
                DownloadProductImages(product, isDownloadImg);
                if (dbProduct != null)
                {
                    // When isCover is true, the incoming product overwrites the matched row,
                    // keeping that row's LocalId.
                    if (isCover)
                    {
                        product.LocalId = dbProduct.LocalId;
                        _productDAL.UpdateProduct(product);
                        ShopifyProductSimply proSimply = ShopifyProductSimply.ProductConverSimply(product);
                        Datas.InsertOrReplaceForThread(proSimply, (x, y) => x.LocalId == y.LocalId);
                    }
                    else
                    {
                        // When isCover is false, the stored product is kept and only its online
                        // status, online create/update times and release time are replaced. Datas,
                        // however, receives a summary built from the incoming product.
                        var dtProduct = _productDAL.GetOneProductByLocalId(dbProduct.LocalId);
                        dtProduct.OnlineStatus = product.OnlineStatus;
                        dtProduct.OnlineCreateTime = product.OnlineCreateTime;
                        dtProduct.OnlineUpdateTime = product.OnlineUpdateTime;
                        dtProduct.ReleaseTime = product.ReleaseTime;
                        _productDAL.UpdateProduct(dtProduct);
                        ShopifyProductSimply proSimply = ShopifyProductSimply.ProductConverSimply(product);
                        Datas.InsertOrReplaceForThread(proSimply, (x, y) => x.LocalId == y.LocalId);
                    }
                }
                else
                {
                    // No match means a new row. The summary is then inserted, or it replaces an
                    // entry with the same LocalId.
                    _productDAL.SaveProduct(product);
                    ShopifyProductSimply proSimply = ShopifyProductSimply.ProductConverSimply(product);
                    Datas.InsertOrReplaceForThread(proSimply, (x, y) => x.LocalId == y.LocalId);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 发布产品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool ReleaseProduct(ShopifyProduct product)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }
            if (!string.IsNullOrWhiteSpace(product.Error))
            {
                throw new Exception(product.Error);
            }
            // releaseProduct repeats the Error check; this method adds the null check that
            // releaseProduct lacks.
            return releaseProduct(product);

        }
        public string ProductAndVariantImage(ShopifyImage image, GTA.Entity.OnlineShop shopInfo, long productId)
        {
            // Passes one image, the shop and a product id straight to the API client.
            return _productAPI.ProductAndVariantImage(image, shopInfo, productId);
        }
        /// <summary>
        /// Pushes the product to Shopify, then saves the outcome locally. Success means a ProductId
        /// exists and either no CollectId is set or the API adds the product to that collect; the
        /// product is then saved as AddLocal and Online with its error text cleared. If adding to
        /// the collect returns false, nothing is saved and false is returned.
        /// </summary>
        private bool releaseProduct(ShopifyProduct product)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(product.Error))
                {
                    throw new Exception(product.Error);
                }
                // An existing online product has its product images sent first, with the flag
                // false, and is then edited. Variant images follow with the flag true, but only
                // when some variant has a non-blank image URL.
                if (product.ProductId.HasValue)
                {
                    if (product.Images != null && product.Images.Any())
                    {
                        _productAPI.ProductAndVariantImage(product, this.CurrentShop, false);
                    }
                    _productAPI.EditProduct(product, this.CurrentShop);
                    if (product.Variants.Count(t => !string.IsNullOrWhiteSpace(t.Image?.ImageUrl)) > 0)
                    {
                        _productAPI.ProductAndVariantImage(product, this.CurrentShop, true);
                    }
                }
                else
                {
                    // A new product is created first so that a ProductId exists. Variant images
                    // and then product images are sent after that.
                    product.ProductId = _productAPI.CreateProduct(product, this.CurrentShop);
                    if (product.Variants.Count(t => !string.IsNullOrWhiteSpace(t.Image?.ImageUrl)) > 0)
                    {
                        _productAPI.ProductAndVariantImage(product, this.CurrentShop, true);
                    }
                    if (product.Images != null && product.Images.Any())
                    {
                        _productAPI.ProductAndVariantImage(product, this.CurrentShop, false);
                    }
                }
                if (product.ProductId.HasValue)
                {
                    if (!product.CollectId.HasValue)
                    {
                        product.ErrorMessage = string.Empty;
                        product.LocalStatus = ProductLocalStatus.AddLocal;
                        product.OnlineStatus = ShopifyProOnlineStatu.Online;
                        SaveOrUpdateLocalProduct(product);
                        return true;
                    }
                    else if (_productAPI.AddCollectsProduct(product.ProductId.GetValueOrDefault(), product.CollectId.GetValueOrDefault(), this.CurrentShop))
                    {
                        product.ErrorMessage = string.Empty;
                        product.LocalStatus = ProductLocalStatus.AddLocal;
                        product.OnlineStatus = ShopifyProOnlineStatu.Online;
                        SaveOrUpdateLocalProduct(product);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is written to ErrorMessage and the product is saved with
                // ErrorLocal status, so the failure stays visible locally. The method then returns
                // false.
                product.ErrorMessage = ex.Message;
                product.LocalStatus = ProductLocalStatus.ErrorLocal;
                SaveOrUpdateLocalProduct(product);
            }
            return false;
        }
        public void ReleaseProductBatch(ShopifyProductSimply[] simplys, GTATask task)
        {
            // A null or empty array throws before any task message is written.
            if (simplys == null || !simplys.Any())
            {
                throw new Exception("产品数据不能为空!");
            }
            int success = 0;
            int error = 0;
            int sum = simplys.Count();
            foreach (var item in simplys)
            {
                task.CheckIsPause();
                task.Message = string.Format("正在批量发布产品...成功：{0} 失败：{1} 总共：{2}", success, error, sum);
                // Each item releases the full product stored locally, not the summary. The message
                // before each item shows the counts reached so far, and the final message shows
                // the totals.
                var product = _productDAL.GetOneProductByLocalId(item.LocalId);
                if (releaseProduct(product))
                    success++;
                else
                    error++;
            }
            task.Message = string.Format("批量发布完成...成功：{0} 失败：{1} 总共：{2}", success, error, sum);
        }
        /// <summary>
        /// 局部产品另存为全新的产品信息
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public bool SaveAsProduct(int localId)
        {
            try
            {
                // Turning the row into a new product works through SaveOrUpdateLocalProduct.
                // LocalId 0 skips the LocalId lookup and a null ProductId skips the ProductId
                // lookup, so a null ProductIdentity gets a fresh GUID and the row is saved as new.
                ShopifyProduct info = _productDAL.GetOneProductByLocalId(localId);
                info.LocalId = 0;
                info.ProductId = null;
                info.OnlineStatus = ShopifyProOnlineStatu.unknown;
                info.ProductIdentity = null;
                info.VariantIds = string.Empty;
                info.LocalStatus = ProductLocalStatus.AddLocal;
                // isDownloadImg is true, so every image is copied into the new identity's folder
                // rather than shared with the source product.
                return SaveOrUpdateLocalProduct(info, true, true);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 线上下载产品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ShopifyProduct DownloadShopifyProduct(ShopifyProduct info)
        {
            try
            {
                // Only products that already exist online can be refreshed. A local-only product
                // throws here.
                if (!info.ProductId.HasValue)
                {
                    throw new Exception("本地产品无法进行同步!");
                }
                var tempProduct = _productAPI.GetProudctInfo(info.ProductId.GetValueOrDefault(), this.CurrentShop);
                tempProduct.LocalStatus = ProductLocalStatus.AddLocal;
                // Keeping the caller's LocalId makes the save update that same local row with the
                // online data, setting it to AddLocal with no error text.
                tempProduct.LocalId = info.LocalId;
                tempProduct.ErrorMessage = string.Empty;
                SaveOrUpdateLocalProduct(tempProduct);
                return tempProduct;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 重置产品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public ShopifyProduct ResetProduct(int localId)
        {
            try
            {
                // Returns what the data layer holds for localId; the caller's edited object is not
                // touched.
                return _productDAL.GetOneProductByLocalId(localId);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 下载产品及产品规格的所有图片，完成后更新图片地址
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isDownload"></param>
        public void DownloadProductImages(ShopifyProduct product, bool isDownload)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }
            string dir = GetProductImagePath(product.ProductIdentity);//产品图片目录
            bool isEditImg = product.Images != null && product.Images.Count(t => !t.ImageUrl.Contains("http://") && !t.ImageUrl.Contains("https://")) > 0;//判断产品信息是否有需要编辑的图片
            bool isEditVariantImg = product.Variants?.Select(t => t.Image?.ImageUrl).Where(m => m != null && !m.Contains("http://") && !m.Contains("https://")).Count() > 0;//判断SKU信息是否有需要下载的图片
            if (isDownload || isEditImg || isEditVariantImg)
            {
                if (!Directory.Exists(dir))//没有图片
                {
                    Directory.CreateDirectory(dir);
                }
            }
            else
            {
                return;
            }
            // The watermark helper is obtained once per product and passed to every SaveImageFrom
            // call below.
            ImageWaterMark watermark = ImageWaterMark.EnsureInstance(CurrentShop);
            List<string> lst = new List<string>();
            if (product.Images != null)
            {
                lst.AddRange(product.Images.Select(t => t.ImageUrl));
            }
            if (product.Variants != null)
            {
                lst.AddRange(product.Variants.Where(t => !string.IsNullOrWhiteSpace(t.Image?.ImageUrl)).Select(t => t.Image.ImageUrl));
            }
            Dictionary<string, string> dicLocalByLocal = new Dictionary<string, string>();
            if (lst.Any())
            {
                // Product images come before variant images, and each gets a prefix from its
                // position. Two product images and one variant image are saved as PImg1_, PImg2_
                // and PImg3_, each followed by random characters.
                for (int i = 0; i < lst.Count(); i++)
                {
                    bool isPositive = false;
                    // An image is watermarked when either the product image or the variant image
                    // with this exact URL has IsWatermark set.
                    if (product.Images?.FirstOrDefault(t => t.ImageUrl == lst[i])?.IsWatermark == true ||
                        product.Variants?.FirstOrDefault(t => t.Image?.ImageUrl == lst[i])?.Image?.IsWatermark == true)
                    {
                        isPositive = true;
                    }
                    string Url = SaveImageFrom(lst[i], string.Format("PImg{0}_", i + 1), dir, isDownload, isPositive, watermark);
                    // A URL that appears twice is saved twice, but only the first saved path is
                    // used for the rewrite.
                    if (!dicLocalByLocal.ContainsKey(lst[i]))
                    {
                        dicLocalByLocal.Add(lst[i], Url);
                    }
                }
            }
            // URLs not found in the map are left as they are. Rewriting only after all saves
            // finish keeps the map keyed on the original URLs.
            if (product.Images != null && product.Images.Any())
            {
                foreach (ShopifyImage image in product.Images)
                {
                    if (dicLocalByLocal.ContainsKey(image.ImageUrl))
                    {
                        image.ImageUrl = dicLocalByLocal[image.ImageUrl];
                    }
                }
            }
            if (product.Variants != null && product.Variants.Any())
            {
                foreach (ShopifyVariantInfo item in product.Variants)
                {
                    if (item.Image != null && !string.IsNullOrWhiteSpace(item.Image.ImageUrl) && dicLocalByLocal.ContainsKey(item.Image.ImageUrl))
                    {
                        item.Image.ImageUrl = dicLocalByLocal[item.Image.ImageUrl];
                    }
                }
            }
        }
        /// <summary>
        /// 从图片地址下载
        /// </summary>
        /// <param name="imgUrl"></param>
        /// <param name="fileName"></param>
        /// <param name="saveUrl"></param>
        /// <param name="isDownload"></param>
        /// <param name="isWatermark"></param>
        /// <returns></returns>
        public string SaveImageFrom(string imgUrl, string fileName, string saveUrl, bool isDownload, bool isWatermark, ImageWaterMark watermark)
        {
            #region 校验
            // Returns the path of a new file in saveUrl when the image is copied, watermarked or
            // downloaded. Otherwise it returns imgUrl unchanged. The extension comes from the URL
            // with any query removed, so "b.png?v=3" gives ".png".
            if (string.IsNullOrWhiteSpace(imgUrl))
            {
                throw new Exception("待下载图片地址为空!");
            }
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new Exception("未指定新保存图片名称!");
            }
            //文件后缀名
            string newFilePath = GetNewFileName(saveUrl, fileName, System.IO.Path.GetExtension(imgUrl.Split('?')[0]));
            #endregion

            Uri uri;
            // A URL that cannot be turned into an absolute Uri is returned as it is.
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out uri))
            {
                if (uri.IsFile)
                {
                    // Watermarking applies when the image is flagged or when the shop setting
                    // turns it on automatically for a file not already inside saveUrl. Either
                    // way, this branch writes a new file and skips the copy.
                    if (watermark.Setting != null)
                    {
                        if (isWatermark || (watermark.Setting.AutoWatermark && !imgUrl.Contains(saveUrl)))
                        {
                            using (Watermarker mark = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                            {
                                mark.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilePath);
                            }
                            return newFilePath;
                        }
                    }
                    // A local file already inside saveUrl, or one that does not exist, falls
                    // through and keeps its original URL. The Contains check is a substring match
                    // on the path text.
                    if (File.Exists(uri.LocalPath) && !imgUrl.Contains(saveUrl))//如果已经存储在默认文件夹中，则不用拷贝到原目录
                    {
                        File.Copy(uri.LocalPath, newFilePath);
                        return newFilePath;
                    }
                }
                else if (isDownload)
                {
                    // Remote images are fetched only when isDownload is true. The bytes are
                    // written to the new file name, so an existing file is never overwritten.
                    using (var webClient = new WebClient())
                    {
                        byte[] data = webClient.DownloadData(uri);
                        if (!string.IsNullOrWhiteSpace(newFilePath))
                        {
                            File.WriteAllBytes(newFilePath, data);
                            return newFilePath;
                        }
                    }
                }
            }
            // Reached by remote URLs when isDownload is false, and by local files that were not
            // copied.
            return imgUrl;
        }
        /// <summary>
        /// 取得图片保存地址
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="prefixName"></param>
        /// <param name="extensionName"></param>
        /// <returns></returns>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            // Keeps drawing 8 random characters until the name is free in imagePath. A blank
            // extension becomes ".jpg". For example, the prefix "PImg1_" with ".png" gives PImg1_
            // followed by 8 random characters and .png. The file itself is not created here.
            string fullName;
            while (File.Exists(fullName = Path.Combine(imagePath, (prefixName +
                Utilities.StringUtility.BuildRandomString(8) +
                (string.IsNullOrWhiteSpace(extensionName) ? ".jpg" : extensionName)))))
            {

            }
            return fullName;
        }

        /// <summary>
        /// 获取产品图片目录信息
        /// </summary>
        /// <param name="productIdentity"></param>
        /// <returns></returns>
        public string GetProductImagePath(string productIdentity)
        {
            // Path.Combine throws ArgumentNullException when productIdentity is null, so callers
            // set the identity before asking for the folder.
            return System.IO.Path.Combine(_imageRootPath, productIdentity);
        }
        private readonly string _imageRootPath;
        /// <summary>
        /// 删除产品对应的产品目录及目录下的所有图片
        /// </summary>
        /// <param name="productIdentity"></param>
        /// <returns></returns>
        public bool DeleteProductLocalImage(string productIdentity)
        {
            // A blank identity reports success without touching any folder.
            if (string.IsNullOrWhiteSpace(productIdentity))
            {
                return true;
            }
            string dir = GetProductImagePath(productIdentity);//产品图片目录
            if (Directory.Exists(dir))
            {
                // Only the files directly inside the folder are deleted. The non-recursive
                // Directory.Delete throws if a subfolder remains.
                var filepaths = Directory.GetFiles(dir)?.ToList();
                foreach (var filepath in filepaths)
                {
                    File.Delete(filepath);
                }
                Directory.Delete(dir);
            }
            return true;
        }

        /// <summary>
        /// 保存草稿箱
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool SaveDraftBox(ShopifyProduct info)
        {
            // Marks the product as a draft with the default online status and saves it through the
            // shared path. A null product returns true without saving, and any exception returns
            // false.
            if (info != null)
            {
                try
                {
                    info.LocalStatus = ProductLocalStatus.DraftBox;
                    info.OnlineStatus = default(ShopifyProOnlineStatu);
                    info.ProductIdentity = null;
                    SaveOrUpdateLocalProduct(info, true);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 每个店铺需要处理时使用
        /// </summary>
        /// <param name="info"></param>
        /// <param name="productDAL"></param>
        /// <returns></returns>
        public bool SaveDraftBoxByShop(ShopifyProduct info, IProductDAL productDAL)
        {
            // Writes a draft straight to the given data layer. Datas, the search counts and the
            // image folders are left untouched.
            if (info != null)
            {
                try
                {
                    info.LocalStatus = ProductLocalStatus.DraftBox;
                    info.OnlineStatus = default(ShopifyProOnlineStatu);
                    info.ProductIdentity = null;
                    // ProductIdentity was just set to null, so this always generates a new
                    // identity.
                    if (string.IsNullOrWhiteSpace(info.ProductIdentity))
                    {
                        info.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                    }
                    productDAL.SaveProduct(info);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 批量上下架
        /// </summary>
        /// <param name="simplys"></param>
        /// <param name="task"></param>
        public void BacthUnlistItem(ShopifyProductSimply[] simplys, bool isOnline, GTATask task)
        {
            // Sets each product online or off the shelf and saves every one, whether or not the
            // call succeeded. The message before each item shows the running counts, and the final
            // one shows the totals.
            if (simplys == null || !simplys.Any())
            {
                throw new Exception("产品数据不能为空!");
            }
            int success = 0;
            int error = 0;
            int sum = simplys.Count();
            string str = isOnline ? "上架" : "下架";
            foreach (var item in simplys)
            {
                task.CheckIsPause();
                task.Message = string.Format("正在批量{0}产品...成功：{1} 失败：{2} 总共：{3}", str, success, error, sum);
                bool isFlag = false;
                var product = _productDAL.GetOneProductByLocalId(item.LocalId);
                try
                {
                    // A missing ProductId throws inside this try, so the item is counted as a
                    // failure like any API error.
                    isFlag = _productAPI.ShelvesOnlineProduct(item.ProductId.Value, isOnline, this.CurrentShop);
                }
                catch (Exception ex)
                {
                    // The exception text is appended to ErrorMessage unless it equals the whole
                    // current text, which keeps the same message from being added twice in a row.
                    if (ex.Message != product.ErrorMessage)
                        product.ErrorMessage += ex.Message;
                }
                #region 更改状态
                if (isFlag)
                {
                    product.OnlineStatus = isOnline ? ShopifyProOnlineStatu.Online : ShopifyProOnlineStatu.Unshelve;
                    success++;
                }
                else
                {
                    error++;
                }
                // The product is saved even on failure, so the appended error text is stored;
                // OnlineStatus changes only on success.
                SaveOrUpdateLocalProduct(product);
                #endregion
            }
            task.Message = string.Format("批量{0}完成...成功：{1} 失败：{2} 总共：{3}", str, success, error, sum);
        }

        private ObservableCollection<GTA.Entity.ExcelTemplateInfo> _exportSheet;
        /// <summary>
        /// Change notification fires only when a different collection is assigned.
        /// </summary>
        public ObservableCollection<GTA.Entity.ExcelTemplateInfo> ExportSheet
        {
            get
            {
                return _exportSheet;
            }
            set
            {
                if (_exportSheet != value)
                {
                    _exportSheet = value;
                    OnPropertyChanged("ExportSheet");
                }
            }
        }

        public void Excel_fresh(ExportSheet sheet, ShopifyProductSimply[] getSeletctProducts)
        {
            string file;
            // The export is queued as a task only if the user confirms a file name in the save
            // dialog.
            if (MessageBoxHelper.ShowSaveFileDialog("导出数据", "Excel 2007 文件(*.xlsx)|*.xlsx|Excel 2003 文件(*.xls)|*.xls", out file))
            {
                TaskEngine.AddTask(new GTATask("执行导出产品信息...", new Action<ExportSheet, string, ShopifyProductSimply[], GTATask>(Export_fresh), true, true, sheet, file, getSeletctProducts));
            }
        }

        private void Export_fresh(ExportSheet sheet, string saveFile, ShopifyProductSimply[] data, GTATask task)
        {
            List<ShopifyProduct> queryData = new List<ShopifyProduct>();
            // Loads each full product by LocalId and reports how many are left. For 3 products,
            // the message shows 3, 2, then 1 remaining.
            for (int i = 0; i < data.Count(); i++)
            {
                ShopifyProduct info = this.QureyLocalProductById(data[i].LocalId);
                queryData.Add(info);
                task.Message = string.Format("正在查询产品数据,还剩余{0}个产品数据....", data.Count() - i);
            }
            // FileMode.Create overwrites an existing file. The workbook format follows the file
            // extension.
            using (var stream = new FileStream(saveFile, FileMode.Create))
            {
                IWorkbook workbook = ExcelUtility.CreateWorkbook(Path.GetExtension(saveFile));
                Dictionary<string, int> decorateLenth = new Dictionary<string, int>();
                // With no selected columns, nothing is exported and an empty workbook is still
                // written.
                if (sheet.SelectedColumns != null && sheet.SelectedColumns.Length > 0)
                {
                    if (task != null)
                    {
                        task.Message = "正在导出产品数据,请稍后....";
                    }
                    sheet.Export<ShopifyProduct>(workbook, queryData.ToArray(), ref decorateLenth, FuncAliProduct);
                }
                workbook.Write(stream);
                workbook.Close();
                if (task != null)
                {
                    task.Message = "导出产品信息完成";
                    task.Title = "导出结束";
                }
            }
        }

        /// <summary>
        /// Maps an export column id to an accessor. Product-level columns read one value from
        /// ShopifyProduct. Variant-level columns pass the Variants list plus a selector that reads
        /// one field from a ShopifyVariantInfo. An unknown id throws ArgumentOutOfRangeException.
        /// </summary>
        private ExcelColumn<ShopifyProduct> FuncAliProduct(ExportColumn arg)
        {
            switch ((ShopifyProductExcelColumn)arg.Id)
            {
                case ShopifyProductExcelColumn.Image:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Image; });
                case ShopifyProductExcelColumn.ProductType:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.ProductType; });
                case ShopifyProductExcelColumn.Title:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Subject; });
                case ShopifyProductExcelColumn.Tags:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Tags; });
                case ShopifyProductExcelColumn.Detail:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Detail; });
                case ShopifyProductExcelColumn.ProductID:
                    return new ExcelColumn<ShopifyProduct>(arg, o => o.ProductId);
                case ShopifyProductExcelColumn.Vendor:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Vendor; });
                case ShopifyProductExcelColumn.ImageUrls:
                    // Joins all product image URLs with commas.
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return string.Join(",", o.Images.Select(i => i.ImageUrl)); });
                case ShopifyProductExcelColumn.VariantLocalId:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, p => ((ShopifyVariantInfo)p).VariantLocalId);
                case ShopifyProductExcelColumn.Price:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).Price; });
                case ShopifyProductExcelColumn.ComparePrice:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).ComparePrice; });
                case ShopifyProductExcelColumn.InventoryPolicy:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).InventoryPolicy.GetDisplayName(); });
                case ShopifyProductExcelColumn.Sku:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).Sku; });
                case ShopifyProductExcelColumn.Barcode:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).Barcode; });
                case ShopifyProductExcelColumn.Weight:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).Weight; });
                case ShopifyProductExcelColumn.RequiresShipping:
                    // The shipping flag is exported as yes/no text rather than as a boolean.
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).RequiresShipping ? "是" : "否"; });
                case ShopifyProductExcelColumn.VariantName:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).VariantName; });
                case ShopifyProductExcelColumn.InventoryQuantity:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).InventoryQuantity; });
                case ShopifyProductExcelColumn.AttributesImage:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).Image?.ImageUrl; });
                case ShopifyProductExcelColumn.AttributesImageUrl:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.Variants; }, (p) => { return ((ShopifyVariantInfo)p).Image?.ImageUrl; });
                case ShopifyProductExcelColumn.Guid:
                    // Every row gets the same value, but CurrentShopTransform reads or writes its
                    // file again for each product.
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return this.CurrentShopTransform(); });
                case ShopifyProductExcelColumn.ID:
                    return new ExcelColumn<ShopifyProduct>(arg, (o) => { return o.LocalId; });
                default:
                    // Only ids that have a case above are supported.
                    throw new ArgumentOutOfRangeException("Id");
            }
        }

        /// <summary>
        /// Builds a lowercase MD5 hex string of "stored text/shop". The stored text lives in
        /// ExecPath\Platforms\Ali\Data\Guid.txt. If the file is missing or blank, the current time
        /// text is written there first and used, so the result stays the same for as long as that
        /// file keeps its content.
        /// </summary>
        public string CurrentShopTransform()
        {
            string jsonConfigFile = Path.Combine(AppUtility.ExecPath, "Platforms", "Ali");
            // This is the same path GetConfigPath returns. GetConfigPath is still called before
            // writing because it creates the Data folder.
            if (!File.Exists(Path.Combine(jsonConfigFile, "Data", "Guid.txt")))
            {
                string tmp = DateTime.Now.ToString();
                File.WriteAllText(GetConfigPath(jsonConfigFile), tmp);
                return FormsAuthentication.HashPasswordForStoringInConfigFile(tmp + "/" + CurrentShop?.ToString(), "MD5").ToLower();
            }
            else
            {
                string tmpGuid = File.ReadAllText(GetConfigPath(jsonConfigFile));
                if (string.IsNullOrWhiteSpace(tmpGuid))
                {
                    string tmp = DateTime.Now.ToString();
                    File.WriteAllText(GetConfigPath(jsonConfigFile), tmp);
                    return FormsAuthentication.HashPasswordForStoringInConfigFile(tmp + "/" + CurrentShop?.ToString(), "MD5").ToLower();
                }
                // HashPasswordForStoringInConfigFile returns uppercase hex, and ToLower makes the
                // 32-character result lowercase.
                return FormsAuthentication.HashPasswordForStoringInConfigFile(tmpGuid + "/" + CurrentShop?.ToString(), "MD5").ToLower();
            }
        }
        /// <summary>
        /// Ensures the base folder's Data folder exists and returns its Data\Guid.txt path.
        /// </summary>
        public static string GetConfigPath(string configPath)
        {
            if (!Directory.Exists(Path.Combine(configPath, "Data")))
            {
                Directory.CreateDirectory(Path.Combine(configPath, "Data"));
            }
            return Path.Combine(configPath, "Data", "Guid.txt");
        }

    }
}
