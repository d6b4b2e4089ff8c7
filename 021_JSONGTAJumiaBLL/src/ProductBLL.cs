/*
 * Keeps one product manager per shop. It loads the shop's stored product summaries into an
 * observable list on a background thread, keeps the search tree's counts in step with that list,
 * and filters items by the selected search node and free-text keys. List changes adjust the counts
 * one item at a time and are raised again to listeners, while Search and SelectedSearchItem raise
 * Refresh so views apply Filter again. Most writes go through SaveOrUpdateLocalProduct, which
 * assigns an identity, moves images into a folder per identity, writes the store and replaces the
 * matching summary in Datas. Online sync reads the platform API in pages of 500, merging the
 * variants of repeated product ids, and publishing creates, then edits, the product before
 * recording its status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Threading;

using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Tasks;
using JSON.GTA.BLL;

using API = JSON.GTA.Jumia.API;
using Entity = JSON.GTA.Jumia.Entity;
using DAL = JSON.GTA.Jumia.DAL;

namespace JSON.GTA.Jumia.BLL
{
    /// <summary>
    /// 产品
    /// </summary>
    public class ProductBLL : INotifyPropertyChanged
    {
        #region ==成员变量==
        //属性变更委托
    [NonSerialized]
    private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// One instance per shop, keyed by ShopId; CreateInstance locks this dictionary so two
        /// threads asking for the same shop get the same object.
        /// </summary>
        private static readonly Dictionary<long, ProductBLL> _instance = new Dictionary<long, ProductBLL>();

        private readonly DAL.IProductDAL _productDAL;
        private readonly API.ProductAPI _productAPI;
        private readonly ProductCategoryBLL _productCategoryBLL;

        /// <summary>
        /// Page size for GetProductInfos; a page shorter than this ends the paging loops in
        /// downloadALL and GetProductList.
        /// </summary>
        private const int PageSize = 500;

        private readonly string _imageRootPath;
        private ProductSearchItem _searchRoot;
        private SearchItem _selectedSearchItem;
        /// <summary>
        /// Built by Search from the same tokens as _searchKeys, skipping blanks; Filter compares
        /// them against ProLocalId and ProductId.
        /// </summary>
        private string[] _searchIds;
        /// <summary>
        /// Free-text tokens from the last non-blank Search; Filter only reads them while _hasSearch
        /// is true.
        /// </summary>
        private string[] _searchKeys;
        private bool _hasSearch;

        private bool _isWait;
        private string _waitMessage;

        private ObservableCollection<Entity.JumiaProductSimply> _datas;
        private ObservableCollection<Entity.JumiaProductCategorie> _usedProductCategoryList;

        /// <summary>
        /// Set by DownloadProduct and cleared by Task_TaskCompleted, so only one full sync task per
        /// instance is queued at a time.
        /// </summary>
        private bool IsDownloadProductIng;

        #endregion ==成员变量==

        #region ==事件定义==

        //属性变更触发事件
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raised by IsWait, WaitMessage, Datas, UsedProductCategoryList and SelectedSearchItem so
        /// bound views refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion ==事件定义==

        #region ==成员变量==

        /// <summary>
        ///  构造函数
        /// </summary>
        /// <param name="currentShop"></param>
        private ProductBLL(OnlineShop currentShop)
        {
            // Order matters below: the shop must be set before the store, API, category and image
            // path are resolved, and the search root must exist before the load, because the Datas
            // setter counts into SearchRoot.
            this.CurrentShop = currentShop;

            _productDAL = DAL.DALFactory.EnsureInstance.CreateProductDAL(currentShop);
            _productAPI = API.ProductAPI.Current;
            _productCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
            _imageRootPath = currentShop.GetPlatformImagePath();

            // IsWait stays true until DefaultCallBack runs after the background load;
            // InitSearchRoot also sets SelectedSearchItem, which runs an empty Search and raises
            // Refresh before any data exists.
            this.IsWait = true;
            InitSearchRoot(currentShop);
            this.WaitMessage = "正在初始化产品数据，请稍后...";

            this.LoadedProducts += new EventHandler(ProductBLL_LoadedProducts);
            // InitLoadProductList runs through ThreadProxy and its result goes to DefaultCallBack,
            // which clears the wait state, reports errors and raises LoadedProducts.
            ThreadProxy.Execute(() => { InitLoadProductList(); return null; }, DefaultCallBack);
            this.LoadedProducts -= ProductBLL_LoadedProducts;
        }

        /// <summary>
        /// Recounts every item into the search tree and then tracks later list changes through
        /// Datas_CollectionChanged.
        /// </summary>
        void ProductBLL_LoadedProducts(object sender, EventArgs e)
        {
            if (this.Datas != null)
            {
                IninCount();

                this.Datas.CollectionChanged += Datas_CollectionChanged;
            }
        }

        #endregion ==成员变量==

        #region ==查询功能==

        /// <summary>
        /// 判断是否匹配查询功能且是否通过过滤器的
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Filter(object value)
        {
            // Accepts either a summary or a full product; a full product is first turned into a
            // summary so both go through the same checks.
            Entity.JumiaProductSimply s = value as Entity.JumiaProductSimply;
            if (s == null)
                if (value is Entity.JumiaProduct)
                    s = Entity.JumiaProductSimply.ProductConverSimply(value as Entity.JumiaProduct);

            if (s != null)
            {
                // A null selected node accepts everything; otherwise the node's own Filter must
                // accept the item before the text search is tried.
                if (this.SelectedSearchItem == null || this.SelectedSearchItem.Filter(s))
                {
                    if (this.HasSearch)
                    {
                        // Id match: a token equal to the local id as text or to the platform
                        // ProductId passes. For the search "123, shoe", an item with ProLocalId
                        // 123 passes here.
                        if (_searchIds != null && (_searchIds.Contains(s.ProLocalId.ToString()) || (!string.IsNullOrWhiteSpace(s.ProductId) && _searchIds.Contains(s.ProductId))))
                        {
                            return true;
                        }

                        // Subject match: any token found anywhere in the subject, ignoring case,
                        // passes; with "shoe" as a token, a subject "Red Shoes" passes.
                        foreach (var item in _searchKeys)
                        {
                            if (s.Subject != null && s.Subject.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0)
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

        //过滤器
        public virtual bool Filter(Entity.JumiaProductSimply value)
        {
            return true;
        }

        /// <summary>
        /// 产品加载触发事件
        /// </summary>
        public event EventHandler LoadedProducts;

        /// <summary>
        /// 产品加载触发事件
        /// </summary>
        private void OnLoadedProducts()
        {
            if (this.LoadedProducts != null)
            {
                this.LoadedProducts(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 结合CollectionChanged事件更新搜索的Count数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Datas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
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

            // Passes the list change on to this object's own listeners after the counts are
            // updated.
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// 公开CollectionChanged事件
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;

        //全部数据数量统计
        private void IninCount()
        {
            this.SearchRoot.CountClear();
            CountBatchCalc(this.Datas, true);
        }

        //批量统计
        private void CountBatchCalc(System.Collections.IEnumerable items, bool isAdd = true)
        {
            CountBatchCalc(this.SearchRoot, items, isAdd);
        }

        //批量统计
        private void CountBatchCalc(SearchItem searchItem, System.Collections.IEnumerable items, bool isAdd = true)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    searchItem.CountCalc(item as Entity.JumiaProductSimply, isAdd);
                }
            }
        }

        /// <summary>
        /// Needs a root with at least three child nodes, the third with at least one child; that
        /// grandchild becomes the initial selection.
        /// </summary>
        private void InitSearchRoot(OnlineShop currentShop)
        {
            _searchRoot = ProductSearchItem.CreateRootSearchItem(currentShop);
            this.SelectedSearchItem = _searchRoot.ChildNodes[2].ChildNodes[0];
        }

        /// <summary>
        /// 查询根节点
        /// </summary>
        public ProductSearchItem SearchRoot
        {
            get
            {
                return _searchRoot;
            }
        }

        /// <summary>
        /// 选中的项
        /// </summary>
        public SearchItem SelectedSearchItem
        {
            get
            {
                return _selectedSearchItem;
            }
            // A null value falls back to the root's first child instead of clearing the selection.
            // Any change runs an empty Search, which drops the text filter, and then raises
            // Refresh.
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
                else
                {
                    _selectedSearchItem = _searchRoot.ChildNodes[0];
                }

                this.Search(string.Empty, false);
                OnPropertyChanged("SelectedSearchItem");
            }
        }

        /// <summary>
        /// 是否含有查询条件
        /// </summary>
        public bool HasSearch
        {
            get
            {
                return _hasSearch;
            }
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="searchText"></param>
        public void Search(string searchText, bool isSingle)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                if (isSingle)
                {
                    _searchKeys = new[] { searchText.Trim() };
                }
                else
                {
                    _searchKeys = searchText.Split(new[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                }

                var list = new List<string>();
                foreach (var item in _searchKeys)
                {
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        list.Add(item);
                    }
                }

                _searchIds = list.ToArray();

                _hasSearch = true;
            }
            else
            {
                _hasSearch = false;
            }

            this.OnRefresh();
        }
        #endregion ==查询功能==

        #region ==刷新==
        public event EventHandler Refresh;

        protected void OnRefresh()
        {
            if (this.Refresh != null)
            {
                this.Refresh(this, EventArgs.Empty);
            }
        }
        #endregion ==刷新==

        #region ==单例实现==
        /// <summary>
        /// Creates the instance for the shop on first use under the lock, so construction and its
        /// background load start only once per ShopId.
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
        #endregion ==单例实现==

        #region ==公共属性==
        /// <summary>
        /// 是否等待当前线程动作完成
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
                    this.OnPropertyChanged("IsWait");
                }
            }
        }

        /// <summary>
        /// 等待当前线程动作完成时弹出的提醒信息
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
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// 产品数据信息
        /// </summary>
        public ObservableCollection<Entity.JumiaProductSimply> Datas
        {
            get
            {
                return _datas;
            }
            // Setting a different collection recounts the search tree and subscribes to its
            // changes; the old collection's handler is left as it was.
            set
            {
                if (_datas != value)
                {
                    _datas = value;
                    this.OnPropertyChanged("Datas");
                    IninCount();
                    this.Datas.CollectionChanged += Datas_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 已使用产品类目
        /// </summary>
        public ObservableCollection<Entity.JumiaProductCategorie> UsedProductCategoryList
        {
            get
            {
                return _usedProductCategoryList;
            }
            set
            {
                if (_usedProductCategoryList != value)
                {
                    _usedProductCategoryList = value;
                    this.OnPropertyChanged("UsedProductCategoryList");
                }
            }
        }
        #endregion ==公共属性==

        #region ==公共方法==

        /// <summary>
        /// 加载产品
        /// </summary>
        private void InitLoadProductList()
        {
            try
            {
                if (!_productCategoryBLL.CheckIsExistCagetory())
                {
                    this.WaitMessage = "正在加载类目";
                    var list = _productCategoryBLL.GetChildrenPostCategoryById();
                    _productCategoryBLL.SaveCategoryList(list);
                    this.WaitMessage = string.Empty;
                }
            }
            catch
            {
                UserInterfaceFactory.Message.ShowMessage("加载类目失败，请检查网络是否异常!");
            }

            Entity.JumiaProductSimply[] arr = _productDAL.GetAllProductSimplys();
            if (arr != null && arr.Any())
                this.Datas = new ObservableCollection<Entity.JumiaProductSimply>(arr);
            else
                this.Datas = new ObservableCollection<Entity.JumiaProductSimply>();

            GTA.BLL.WatermarkTemplateDefaultBLL.EnsureInstance(CurrentShop);
        }

        //默认产品加载后置Callback方法
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this.IsWait = false;
            this.WaitMessage = string.Empty;

            if (result.HasError)
                UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
            else
            {
                OnLoadedProducts();

                long[] ids = this.Datas.Select(p => p.CategoryId).Distinct().ToArray();
                Entity.JumiaProductCategorie[] cat = _productCategoryBLL.SelectCategory(ids);

                this.UsedProductCategoryList = new ObservableCollection<Entity.JumiaProductCategorie>(cat);
            }
        }

        /// <summary>
        ///  同步所有产品
        /// </summary>
        /// <param name="isCover">是否覆盖</param>
        public GTATask DownloadProduct(bool isCover)
        {
            if (!IsDownloadProductIng)
            {
                this.IsDownloadProductIng = true;
                var task = new GTATask(string.Format(Lang.SyncAllProducts, this.CurrentShop), new Action<bool, GTATask>(downloadALL), true, true, isCover);
                TaskEngine.AddTask(task);
                task.TaskCompleted += Task_TaskCompleted;

                return task;
            }
            else
            {
                UserInterfaceFactory.Message.ShowMessage("正在同步产品，不可重复操作！");
            }

            return null;
        }

        /// <summary>
        /// 任务完成回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Task_TaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared whatever the outcome, so another full sync can be started after a failure.
            IsDownloadProductIng = false;
        }

        /// <summary>
        /// Reads pages of PageSize from the platform at growing offsets until a page has fewer than
        /// PageSize items. With 1,120 products the pages hold 500, 500 and 120, so the loop stops
        /// after the third page. Every merged product is then stored through
        /// SaveOrUpdateLocalProduct.
        /// </summary>
        private void downloadALL(bool isCover, GTATask task)
        {
            int offset = 0;
            int iRows = 0;
            List<Entity.JumiaProduct> result = new List<Jumia.Entity.JumiaProduct>();
            do
            {
                // loop counts both empty-page retries and exceptions for the current page. An
                // empty page is fetched up to four times, and an empty fourth result ends paging
                // because iRows becomes 0.
                int loop = 0;
                while (true)
                {
                    try
                    {
                        List<Entity.JumiaProduct> list = _productAPI.GetProductInfos(CurrentShop, PageSize, offset);
                        // loop++ runs only when the list is empty, so a non-empty page never uses
                        // up retries.
                        if (!list.Any() && loop++ <= 2)
                            continue;

                        offset += PageSize;
                        iRows = list.Count;

                        foreach (var item in list)
                        {
                            if (item != null)
                            {
                                // The same ProductId can appear more than once across pages; each
                                // later copy adds its variants to the first entry instead of
                                // creating a second product.
                                var existingIndex = result.IndexOf(c => c.ProductId == item.ProductId);
                                if (existingIndex != -1)
                                {
                                    var latestVariants = new List<Jumia.Entity.JumiaProductVariant>();
                                    latestVariants.AddRange(result[existingIndex].ProductVariant);
                                    latestVariants.AddRange(item.ProductVariant);
                                    result[existingIndex].ProductVariant = new System.Collections.ObjectModel.ReadOnlyCollection<Jumia.Entity.JumiaProductVariant>(latestVariants);
                                }
                                else
                                {
                                    result.Add(item);
                                }
                            }
                        }

                        // Lets the task pause between pages; the page number shown is offset /
                        // PageSize, so 1 after the first page.
                        task.CheckIsPause();
                        task.Message = string.Format("正在同步所有产品...第{0}页...", (offset / PageSize));
                    }
                    catch (Exception ex)
                    {
                        // A fourth failure on the same page throws a new exception with only the
                        // original message, which ends the whole sync.
                        loop++;
                        if (loop <= 3)
                        {
                            continue;
                        }
                        else
                        {
                            throw new Exception(ex.Message);
                        }
                    }

                    break;
                }
            } while (iRows == PageSize);

            foreach (var item in result)
            {
                // CategoryId comes from looking up PrimaryCategory in the local category store, or
                // 0 when there is no match; TotalQuantity is the sum of the variant quantities.
                item.CategoryId = _productCategoryBLL.SelectCategory(new string[] { item.PrimaryCategory }).FirstOrDefault()?.CategoryId ?? 0L;
                item.TotalQuantity = item.ProductVariant.Sum(t => t.Quantity);
                SaveOrUpdateLocalProduct(item, isCover);
            }
            task.Message = string.Format("产品同步完成...成功数量：{0}", result.Count);
        }

        /// <summary>
        /// 更新所选产品
        /// </summary>
        /// <param name="proSimples">需要同步的产品</param>
        /// <param name="task">异步任务</param>
        public void DownloadSelectProductByProSimply(Jumia.Entity.JumiaProductSimply[] proSimples, GTATask task)
        {
            if (proSimples != null)
            {
                List<string> failList = new List<string>();
                List<Jumia.Entity.JumiaProduct> productData = GetProductList(); //从平台获取最新的数据
                foreach (var updateProduct in proSimples)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        task.Message = string.Format("同步产品" + updateProduct.Subject);
                    }
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(updateProduct.ProductId))
                        {
                            Jumia.Entity.JumiaProduct vProduct = productData.FirstOrDefault(f => f.ProductId == updateProduct.ProductId);
                            if (vProduct == null)
                            {
                                // Covers products whose local ProductId is a child SKU rather than
                                // the parent id returned online.
                                vProduct = productData.FirstOrDefault(t => t.ProductVariant.Contains(c=>c.SellerSku==updateProduct.ProductId));
                                if (vProduct == null)
                                {
                                    vProduct = _productDAL.GetOneProduct(updateProduct.ProLocalId);
                                    // The stored product is refreshed with the feed result for its
                                    // last RequestId. When that result reports the parent SKU
                                    // missing, the first variant's SellerSku becomes the
                                    // ProductId.
                                    vProduct.ErrorMessage = _productAPI.FeedStatus(CurrentShop, vProduct.RequestId);
                                    if (vProduct.ErrorMessage.Contains("Parent SKU " + vProduct.ProductId + " not found"))
                                    {
                                        vProduct.ProductId = vProduct.ProductVariant[0].SellerSku;
                                    }
                                }
                            }

                            // Saved with isCover at its default true, so the local copy is
                            // overwritten with the online or corrected data.
                            SaveOrUpdateLocalProduct(vProduct);
                        }
                    }
                    catch
                    {
                        // A failed item is recorded by ProductId and the loop goes on to the next
                        // one, so one failure does not stop the batch.
                        if (!string.IsNullOrWhiteSpace(updateProduct.ProductId))
                        {
                            failList.Add(updateProduct.ProductId);
                        }
                    }
                }
                string failProInfo = failList.Any() ? Environment.NewLine + "失败产品ID：" + string.Join(",", failList) : string.Empty;
                // task is checked for null here as it is inside the loop above.
                if (task != null)
                    task.Message = string.Format("同步完成 失败{0}个 {1}", failList.Count, failProInfo);
            }
        }

        /// <summary>
        /// Same paging, retry and variant merging as downloadALL, but it fills in CategoryId and
        /// TotalQuantity and returns the list without saving anything or touching a task.
        /// </summary>
        private List<Entity.JumiaProduct> GetProductList()
        {
            int offset = 0;
            int iRows = 0;
            List<Entity.JumiaProduct> result = new List<Jumia.Entity.JumiaProduct>();
            do
            {
                int loop = 0;
                while (true)
                {
                    try
                    {
                        List<Entity.JumiaProduct> list = _productAPI.GetProductInfos(CurrentShop, PageSize, offset);
                        if (!list.Any() && loop++ <= 2)
                            continue;

                        offset += PageSize;
                        iRows = list.Count;

                        foreach (var item in list)
                        {
                            if (item != null)
                            {
                                var existingIndex = result.IndexOf(c => c.ProductId == item.ProductId);
                                if (existingIndex != -1)
                                {
                                    var latestVariants = new List<Jumia.Entity.JumiaProductVariant>();
                                    latestVariants.AddRange(result[existingIndex].ProductVariant);
                                    latestVariants.AddRange(item.ProductVariant);
                                    result[existingIndex].ProductVariant = new System.Collections.ObjectModel.ReadOnlyCollection<Jumia.Entity.JumiaProductVariant>(latestVariants);
                                }
                                else
                                {
                                    result.Add(item);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        loop++;
                        if (loop <= 3)
                        {
                            continue;
                        }
                        else
                        {
                            throw new Exception(ex.Message);
                        }
                    }

                    break;
                }
            } while (iRows == PageSize);

            foreach (var item in result)
            {
                item.CategoryId = _productCategoryBLL.SelectCategory(new string[] { item.PrimaryCategory }).FirstOrDefault()?.CategoryId ?? 0L;
                item.TotalQuantity = item.ProductVariant.Sum(t => t.Quantity);
            }
            return result;
        }

        /// <summary>
        /// 获取此次核对产品
        /// </summary>
        /// <param name="localId">本地产品标识</param>
        /// <returns>本地产品</returns>
        public Entity.JumiaProduct QureyLocalProductById(int localId)
        {
            return _productDAL.GetOneProduct(localId);
        }

        /// <summary>
        /// 保存产品
        /// </summary>
        /// <param name="product">产品信息</param>
        public bool EnsureLocalLatest(Entity.JumiaProduct product, bool isConver = true, bool isVerifierError = true)
        {
            try
            {
                if (product == null)
                {
                    throw new Exception("产品信息不能为空!");
                }

                if (!string.IsNullOrWhiteSpace(product.Error) & isVerifierError)
                {
                    throw new Exception(product.Error);
                }

                // A draft being saved becomes Changed and gets a new identity. A Changed
                // product that already has a ProductId is marked as matching the online one (None).
                if (product.LocalStatus == Entity.ProductLocalStatus.Draft)
                {
                    product.LocalStatus = Jumia.Entity.ProductLocalStatus.Changed;
                    product.ProductIdentity = null;
                }
                else if (product.LocalStatus == Jumia.Entity.ProductLocalStatus.Changed && !string.IsNullOrEmpty(product.ProductId))
                {
                    product.LocalStatus = Jumia.Entity.ProductLocalStatus.None;
                }

                return SaveOrUpdateLocalProduct(product, isConver);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存产品同时下载图片到本地
        /// </summary>
        /// <param name="product">产品信息</param>
        private bool SaveOrUpdateLocalProduct(Entity.JumiaProduct product, bool isCover = true, bool isDownloadImg = false)
        {
            try
            {
                Entity.JumiaProductSimply p = null;
                if (product.ProLocalId > 0)
                {
                    p = Datas.FirstOrDefaultForThread(f => f.ProLocalId == product.ProLocalId);
                }

                if (p == null && !string.IsNullOrEmpty(product.ProductId))
                {
                    p = Datas.FirstOrDefaultForThread(f => f.ProductId == product.ProductId);

                    product.ProductIdentity = p?.ProductIdentity;
                }

                if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                {
                    product.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                }

                // Brand and Model are copied from the attributes named Brand and Model, ignoring
                // case; without such an attribute they become null.
                product.Brand = product.ProductAttrs?.FirstOrDefault(s => s.Name?.ToUpper() == "Brand".ToUpper())?.AttrValue;
                product.Model = product.ProductAttrs?.FirstOrDefault(s => s.Name?.ToUpper() == "Model".ToUpper())?.AttrValue;

                // Runs before the store write so the saved image URIs already point to the
                // processed local files.
                this.DownloadProductImages(product, isDownloadImg);

                // With isCover false, only the online status of the stored product is updated. The
                // in-memory list gets a summary built from the stored product.
                if (p != null)
                {
                    if (isCover)
                    {
                        product.ProLocalId = p.ProLocalId;
                        _productDAL.UpdateProduct(product);
                        var s = Entity.JumiaProductSimply.ProductConverSimply(product);
                        Datas.InsertOrReplaceForThread(s, (x, y) => x.ProLocalId == y.ProLocalId);
                    }
                    else
                    {
                        var localProduct = _productDAL.GetOneProduct(p.ProLocalId);
                        localProduct.OnlineStatus = product.OnlineStatus;
                        _productDAL.UpdateProduct(localProduct);
                        var s = Entity.JumiaProductSimply.ProductConverSimply(localProduct);
                        Datas.InsertOrReplaceForThread(s, (x, y) => x.ProLocalId == y.ProLocalId);
                    }
                }
                else
                {
                    // No summary matched, so the product is inserted as new and its summary is
                    // added to the list or replaces one with the same ProLocalId.
                    _productDAL.SaveProduct(product);
                    var s = Entity.JumiaProductSimply.ProductConverSimply(product);
                    Datas.InsertOrReplaceForThread(s, (x, y) => x.ProLocalId == y.ProLocalId);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The store delete runs first; only when it reports success are the summaries removed from
        /// Datas one by one, with a progress message. On failure the list is left as it was and
        /// false is returned.
        /// </summary>
        public bool DeleteProduct(Entity.JumiaProductSimply[] simplys)
        {
            int iRows = simplys.Length;
            if (_productDAL.DeleteProduct(simplys.Select(s => s.ProLocalId).ToArray()))
            {
                for (int i = 0; i < simplys.Length; i++)
                {
                    this.WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, iRows);
                    Datas.RemoveForThread(simplys[i]);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// 产品发布
        /// </summary>
        /// <param name="product">产品信息</param>
        /// <returns>是否发布成功</returns>
        public bool ReleaseProductData(Entity.JumiaProduct product)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            if (!string.IsNullOrWhiteSpace(product.Error))
            {
                throw new Exception(product.Error);
            }

            return ReleaseProduct(product);
        }

        //产品发布
        private bool ReleaseProduct(Entity.JumiaProduct info)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(info.Error))
                {
                    throw new Exception(info.Error);
                }
                //产品sku,Status,ErrorMessage
                string status = string.Empty;
                _productAPI.CreateProduct(CurrentShop, info, out status);
                Thread.Sleep(3000); //为了让产品父子关系正确
                _productAPI.EditProduct(CurrentShop, info, out status);

                if (string.IsNullOrWhiteSpace(info.ProductId))
                {
                    info.ProductId = info.ProductVariant[0].SellerSku;
                }

                _productAPI.SetProductImage(CurrentShop, info.ProductVariant[0].SellerSku, info.Images.Select(t => t.ImageUri).ToList());

                // A Queued or Processing status marks the product pending online and Changed
                // locally and clears its error. A blank status throws, which the catch records as
                // PublishFail. Any other status saves the product with its statuses unchanged.
                if (!string.IsNullOrWhiteSpace(status) && status == "Queued" || status == "Processing")
                {
                    info.OnlineStatus = Entity.ProductOnlineStatus.pending;
                    info.LocalStatus = Entity.ProductLocalStatus.Changed;
                    info.ErrorMessage = string.Empty;
                }
                else if (string.IsNullOrWhiteSpace(status))
                {
                    info.LocalStatus = Entity.ProductLocalStatus.PublishFail;
                    throw new Exception("发布失败数据异常!");
                }

                SaveOrUpdateLocalProduct(info);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including one from the API calls or a missing variant, is stored
                // with the product as PublishFail plus its message, and false is returned.
                info.ErrorMessage = ex.Message;
                info.LocalStatus = Entity.ProductLocalStatus.PublishFail;

                SaveOrUpdateLocalProduct(info);
            }

            return false;
        }

        /// <summary>
        /// 批量产品发布
        /// </summary>
        public void ReleaseProductBatch(Entity.JumiaProductSimply[] simplys, GTATask task)
        {
            if (!(simplys != null && simplys.Any()))
            {
                throw new Exception("产品数据不能为空!");
            }

            int successNum = 0;
            int failNum = 0;
            int alreadyNum = 0;
            int proNum = simplys.Length;
            foreach (var item in simplys)
            {
                alreadyNum++;
                task.CheckIsPause();
                task.Message = string.Format("正在批量发布产品...成功：{0} 失败：{1} 总共：{2}", successNum, failNum, proNum);

                var product = _productDAL.GetOneProduct(item.ProLocalId);
                if (ReleaseProduct(product))
                {
                    successNum++;
                    Thread.Sleep(120000);
                }
                else
                {
                    failNum++;
                }
            }
            task.Message = string.Format("批量发布完成...成功：{0} 失败：{1} 总共：{2}", successNum, failNum, proNum);
        }

        /// <summary>
        /// 另存为产品
        /// </summary>
        /// <param name="localId">本地产品标识</param>
        public bool SaveAsProduct(int localId)
        {
            try
            {
                var product = _productDAL.GetOneProduct(localId);
                product.ProLocalId = 0;
                product.ProductId = null;
                product.OnlineStatus = null;
                product.ProductIdentity = null;
                product.LocalStatus = Jumia.Entity.ProductLocalStatus.Changed;

                return SaveOrUpdateLocalProduct(product);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 重置产品
        /// </summary>
        /// <param name="localId">本地产品标识</param>
        public Entity.JumiaProduct ResetProduct(int localId)
        {
            try
            {
                return _productDAL.GetOneProduct(localId);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 产品图像保存位置
        /// </summary>
        /// <param name="productIdentity"></param>
        /// <returns></returns>
        public string GetProductImagePath(string productIdentity)
        {
            return System.IO.Path.Combine(_imageRootPath, productIdentity);
        }

        /// <summary>
        /// 产品保存到草稿箱
        /// </summary>
        /// <param name="info">产品信息</param>
        public bool SaveDraftBox(Entity.JumiaProduct info)
        {
            if (info != null)
            {
                try
                {
                    info.LocalStatus = Jumia.Entity.ProductLocalStatus.Draft;
                    info.OnlineStatus = Jumia.Entity.ProductOnlineStatus.active;
                    info.ProductIdentity = null;
                    this.SaveOrUpdateLocalProduct(info);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 产品保存到草稿箱
        /// </summary>
        /// <param name="info">产品信息</param>
        public bool SaveDraftBoxByShop(Entity.JumiaProduct info, DAL.IProductDAL productDAL)
        {
            if (info != null)
            {
                try
                {
                    info.LocalStatus = Jumia.Entity.ProductLocalStatus.Draft;
                    info.OnlineStatus = Jumia.Entity.ProductOnlineStatus.active;
                    info.ProductIdentity = null;

                    if (string.IsNullOrWhiteSpace(info.ProductIdentity))
                    {
                        info.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                    }

                    productDAL.SaveProduct(info);
                    var s = Entity.JumiaProductSimply.ProductConverSimply(info);

                    Datas.InsertOrReplaceForThread(s, (x, y) => x.ProLocalId == y.ProLocalId);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 下载当前产品图片到本地
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isDownload"></param>
        public void DownloadProductImages(Entity.JumiaProduct product, bool isDownload)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            string savePath = GetProductImagePath(product.ProductIdentity);
            if (isDownload || product.Images != null && product.Images.Count(t => !t.ImageUri.Contains("http://") && !t.ImageUri.Contains("https://")) > 0)
            {
                if (!Directory.Exists(savePath))
                    Directory.CreateDirectory(savePath);
            }

            ImageWaterMark wm = ImageWaterMark.EnsureInstance(CurrentShop);
            if (product.Images != null && product.Images.Any())
            {
                var images = product.Images;
                for (int i = 0; i < product.Images.Length; i++)
                {
                    images[i].ImageUri = SaveImageFrom(product.Images[i].ImageUri, string.Format("PImg{0}_", i + 1), savePath, isDownload, product.Images[i].IsWatermark, wm);
                }
                product.Images = images;
            }
        }

        /// <summary>
        /// Returns the URI to store for one image: a new local path when the file was watermarked
        /// or copied, or else imgUrl unchanged. A remote image with isDownload is written to the
        /// new path, but imgUrl is still returned. Blank inputs throw.
        /// </summary>
        public string SaveImageFrom(string imgUrl, string fileName, string saveUrl, bool isDownload, bool isWatermark, ImageWaterMark watermark)
        {
            if (string.IsNullOrWhiteSpace(imgUrl))
            {
                throw new Exception("待下载图片地址为空!");
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {

                throw new Exception("未指定新保存图片名称!");
            }

            // The extension comes from the path before any query string; for a URL ending in
            // b.png?w=1 it is .png. Only a free name is picked here, and no file is created yet.
            string newFilename = GetNewFileName(saveUrl, fileName, Path.GetExtension(imgUrl.Split('?')[0]));
            Uri r;
            // A local file is watermarked into a new file when a watermark setting exists and
            // either this image asks for it or the auto setting does for a file not already
            // inside saveUrl. Otherwise the file is copied,
            // unless its path already lies inside saveUrl.
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out r))
            {
                if (r.IsFile)
                {
                    // The watermark path always writes a new file, even for an image already
                    // inside saveUrl when isWatermark is set.
                    if (watermark.Setting != null && (isWatermark || (watermark.Setting.AutoWatermark && !imgUrl.Contains(saveUrl))))
                    {
                        using (Watermarker wm = new Watermarker(r.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                        {
                            wm.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilename);
                        }

                        return newFilename;
                    }
                    else if (File.Exists(r.LocalPath))
                    {
                        // A file already inside the folder is left where it is, so saving again
                        // does not pile up copies.
                        if (!(imgUrl.Contains(saveUrl)))
                        {
                            File.Copy(r.LocalPath, newFilename);

                            return newFilename;
                        }
                    }
                }
                else if (isDownload)
                {
                    using (WebClient webClient = new WebClient())
                    {
                        byte[] bytes = webClient.DownloadData(r);
                        File.WriteAllBytes(newFilename, bytes);
                    }
                }
            }
            return imgUrl;
        }

        //构造新的文件名
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string newFileName;
            do
            {
                newFileName = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + (string.IsNullOrWhiteSpace(extensionName) ? ".jpg" : extensionName));
            } while (File.Exists(newFileName));

            return newFileName;
        }

        /// <summary>
        /// 删除本地图片资源
        /// </summary>
        /// <param name="productIdentity"></param>
        /// <returns></returns>
        public bool DeleteProductLocalImage(string productIdentity)
        {
            if (string.IsNullOrWhiteSpace(productIdentity))
            {
                return true;
            }

            string savePath = GetProductImagePath(productIdentity);
            if (Directory.Exists(savePath))
            {
                string[] files = Directory.GetFiles(savePath);
                List<string> fList = files?.ToList<string>();
                foreach (var item in fList)
                {
                    File.Delete(item);
                }

                Directory.Delete(savePath);
            }

            return true;
        }

        /// <summary>
        /// 获取产品属性与规格
        /// </summary>
        /// <param name="categoryId">叶子类目Id</param>
        /// <returns></returns>
        public Entity.ProductAttr[] GetAttrs(long categoryId)
        {
            return _productAPI.GetCategoryAttributes(categoryId, CurrentShop);
        }
        #endregion ==公共方法==
    }
}
