/*
 * Keeps one cached instance per shop that holds that shop's TikTok product summaries and runs
 * sync, local save, image handling, publishing, deletion and list filtering for them.
 * CreateInstance hands out the instance, and its constructor loads local products, warehouses and
 * shipping providers on a background thread. Datas is the shared in-memory list of summary rows.
 * Every sync, save, draft and publish path ends in SaveOrUpdateLocalProduct, which writes to the
 * DAL and then replaces the matching row in Datas. Publishing first validates, then uploads local
 * media, creates or edits the product online and saves the result back. Filter combines the
 * selected search node with the keys stored by Search.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.TikTok.DAL;
using JSON.GTA.TikTok.DAL.Impl;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using System.Net;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Web;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// Business object for one shop. The constructor is private, so instances come only from
    /// CreateInstance, which caches one per ShopId.
    /// </summary>
    public class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// Set once in the constructor. It is used for task names, the watermark settings lookup
        /// and the failure entries recorded during sync.
        /// </summary>
        public OnlineShop CurrentShop { get; set; }

        /// <summary>
        /// Local store for full product records. Every full-record read and write goes through it,
        /// while Datas only holds summary rows converted from those records.
        /// </summary>
        private ITikTokProductDal _productDAL;
        /// <summary>
        /// The remote API clients are obtained per shop from ApiFactory in the constructor and are
        /// used for listing, details, create and edit, uploads and logistics data.
        /// </summary>
        private TikTok.API.ProductApi _productAPI;
        private TikTok.API.LogisticsApi _logisticsApi;
        private TikTok.API.UploadApi _uploadApi;

        /// <summary>
        /// Per-shop category helper. It resolves category names and brand names when a product is
        /// saved, and it fills UsedProductCategoryList after the initial load.
        /// </summary>
        public ProductCategoryBLL ProductCategoryBLL { get; set; }

        /// <summary>
        /// Categories that loaded products actually reference, resolved from the distinct non-blank
        /// CategoryName values in InitLoadProductList.
        /// </summary>
        private ObservableCollection<TikTokCategoryInfo> _usedProductCategoryList = new ObservableCollection<TikTokCategoryInfo>();

        public ObservableCollection<TikTokCategoryInfo> UsedProductCategoryList
        {
            get { return _usedProductCategoryList; }
            set
            {
                if (_usedProductCategoryList != value)
                {
                    _usedProductCategoryList = value;
                    OnPropertyChanged("UsedProductCategoryList");
                }
            }
        }

        /// <summary>
        /// Root folder for product images, taken from the shop. Each product gets a subfolder named
        /// by its ProductIdentity, or by its Id in the GetProductImagePath(product) overload.
        /// </summary>
        private readonly string _imageRootPath;
        private ObservableCollection<TikTokProductSimply> _datas = new ObservableCollection<TikTokProductSimply>();
        /// <summary>
        /// Page size for GetProductList in downloadALL and divisor in its page-count formula.
        /// </summary>
        private const int PageSize = 100;
        /// <summary>
        /// Class value written onto description img tags whose upload failed. UpLoadDetailImg
        /// removes it again once a later upload of that image succeeds.
        /// </summary>
        private const string DetailUploadFailClassName = "ImageUploadFail";
        private ProductSearchItem _searchRoot;
        private SearchItem _selectedSearchItem;
        /// <summary>
        /// Keys from the last non-blank Search call. A blank search only clears _hasSearch and
        /// leaves these in place.
        /// </summary>
        private string[] _searchKeys;
        /// <summary>
        /// Field selector read by Filter: 0 checks every field, 1 local Id, 2 OnlineId, 3 Subject,
        /// 4 SkuCode, 5 CategoryName. Any other value matches nothing while a search is active.
        /// </summary>
        private int _isSingle;
        private bool _isPrecise;
        private bool _hasSearch;

        private bool _isWaiting;
        private string _waitMessage;
        /// <summary>
        /// The order of steps matters here. InitSearchRoot sets SelectedSearchItem, whose setter
        /// runs Search and raises Refresh while Datas is still the empty initial collection. The
        /// real load then starts on a worker thread.
        /// </summary>
        private ProductBLL(OnlineShop currentShop)
        {
            this._productDAL = new DAL.Impl.TikTokProductDal(currentShop);
            this._productAPI = API.ApiFactory.GetApi<API.ProductApi>(currentShop);
            this._uploadApi = API.ApiFactory.GetApi<API.UploadApi>(currentShop);
            this._logisticsApi = API.ApiFactory.GetApi<API.LogisticsApi>(currentShop);
            this.ProductCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
            this.CurrentShop = currentShop;
            this.InitSearchRoot(CurrentShop);
            this._imageRootPath = currentShop.GetPlatformImagePath();
            // The wait state stays on until DefaultCallBack runs after BeginLoad finishes.
            this.IsWaiting = true;
            this.WaitMessage = "正在初始化产品数据，请稍后...";
            // BeginLoad runs through ThreadProxy, and DefaultCallBack receives its outcome,
            // including any exception.
            ThreadProxy.Execute(this.BeginLoad, this.DefaultCallBack, null);
        }

        /// <summary>
        /// Setting IsWaiting to false already sets WaitMessage to null through the IsWaiting
        /// setter, so the next line leaves it as an empty string instead. Errors from the
        /// background load are shown to the user here.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this.IsWaiting = false;
            this.WaitMessage = string.Empty;
            if (result.HasError)
            {
                UserInterfaceFactory.Message.ShowMessage(result.Error);
            }
        }

        /// <summary>
        /// Attached to Datas only after the initial fill, so that fill causes no per-item recount.
        /// After that, every add, remove or replace rebuilds all counts.
        /// </summary>
        private void SummaryProducts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IninCount();
        }

        public ProductSearchItem SearchRoot
        {
            get { return _searchRoot; }
        }

        /// <summary>
        /// The selected node of the search tree. Filter applies its own Filter method before any
        /// text search.
        /// </summary>
        public SearchItem SelectedSearchItem
        {
            get
            {
                return this._selectedSearchItem;
            }

            set
            {
                // A non-null value becomes the selection and is marked IsSelected. A null value
                // leaves the previous selection in place.
                if (value != null)
                {
                    this._selectedSearchItem = value;
                    if (!this._selectedSearchItem.IsSelected)
                    {
                        this._selectedSearchItem.IsSelected = true;
                    }
                }
                // Any assignment, including null, runs a blank Search. That sets HasSearch to
                // false and raises Refresh, so the text search is dropped whenever the node
                // changes.
                this.Search(string.Empty, 0, false);
                this.OnPropertyChanged("SelectedSearchItem");
            }
        }

        /// <summary>
        /// Counts are not updated incrementally. Every node count is cleared and then recalculated
        /// over a snapshot array of Datas, so the cost grows with the whole list on each collection
        /// change.
        /// </summary>
        private void IninCount()
        {
            this.SearchRoot?.CountClear();
            CountBatchCalc(Datas.ToArray());
        }

        /// <summary>
        /// Each element is cast with as, so an element of another type reaches CountCalc as null. A
        /// null sequence is ignored.
        /// </summary>
        private void CountBatchCalc(SearchItem searchItem, System.Collections.IEnumerable items, bool isAdd = true)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    searchItem.CountCalc(item as TikTokProductSimply, isAdd);
                }
            }
        }
        /// <summary>
        /// Shortcut that counts against the root, letting CountCalc walk the tree from there.
        /// </summary>
        private void CountBatchCalc(System.Collections.IEnumerable items, bool isAdd = true)
        {
            CountBatchCalc(this.SearchRoot, items, isAdd);
        }

        /// <summary>
        /// True only after a Search call with non-blank text, and false again after any blank
        /// Search.
        /// </summary>
        public bool HasSearch
        {
            get { return _hasSearch; }
        }

        /// <summary>
        /// Splits on both the ASCII comma and the full-width comma and drops empty pieces. For
        /// example, "A1,，B2" gives ["A1","B2"]. Pieces are not trimmed, so "A1, B2" gives "A1" and
        /// " B2".
        /// </summary>
        public void Search(string searchText, int isSingle, bool isPrecise = false)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                _isSingle = isSingle;
                _isPrecise = isPrecise;
                _searchKeys = searchText.Split(new char[2] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                this._hasSearch = true;
            }
            else
            {
                this._hasSearch = false;
            }
            // Refresh is raised for both a new search and a cleared search, so subscribers can
            // re-apply Filter.
            this.OnRefresh();
        }

        /// <summary>
        /// Raised by Search. Its subscribers are the views that re-apply Filter.
        /// </summary>
        public event EventHandler Refresh;
        protected void OnRefresh()
        {
            if (this.Refresh != null)
            {
                this.Refresh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds the search tree for the shop and picks the first child of the second top-level
        /// node as the default. Indexing throws if the tree has fewer nodes than that.
        /// </summary>
        private void InitSearchRoot(OnlineShop currentShop)
        {
            this._searchRoot = TikTok.BLL.ProductSearchItem.CreateRootSearchItem(currentShop);
            this.SelectedSearchItem = this._searchRoot.ChildNodes[1].ChildNodes[0];
        }

        /// <summary>
        /// Runs on the ThreadProxy worker thread. Any exception from the product list load reaches
        /// DefaultCallBack. Warehouse and shipping errors are shown inside InitLoadProductList
        /// instead.
        /// </summary>
        public void BeginLoad()
        {
            //载入本地产品
            this.InitLoadProductList();
            //载入运费模板
            ProductBasisInfoBLL.CreateInstances().InitDatas();
        }

        private void InitLoadProductList()
        {
            var list = this.ProductCategoryBLL.GetLocalShopCategoryList(false);
            // The current marks are passed to the DAL together with the list request, so each
            // summary is built with its marks.
            var data = this._productDAL.GetList(MarkBLL.Instance.Items.ToArray());
            // Replacing the whole collection raises the Datas property change, so bound views
            // switch to the loaded list.
            this.Datas = new ObservableCollection<TikTokProductSimply>(data);
            if (Datas.IsEmptyAndGreaterThanZero())
            {
                // Only distinct, non-blank category names are resolved. Each resolved category is
                // inserted or replaced in UsedProductCategoryList using TikTokCategoryInfo.Compare
                // as the match.
                foreach (var item in ProductCategoryBLL.SelectProductCategoryNames(Datas.Where(o => !string.IsNullOrWhiteSpace(o.CategoryName)).Select(o => o.CategoryName).Distinct().ToArray()))
                {
                    UsedProductCategoryList.InsertOrReplaceForThread(item, TikTok.Entity.TikTokCategoryInfo.Compare);
                }
            }
            // Attached after the collection has been filled, and IninCount then runs once for the
            // whole loaded list.
            Datas.CollectionChanged += SummaryProducts_CollectionChanged;
            IninCount();

            #region 仓库物流信息
            // Warehouse and shipping-provider loads each have their own try block. A failure in
            // one is shown as a message and does not stop the other or undo the product load.
            try
            {
                GetWarehouseList();
            }
            catch (Exception e)
            {
                UserInterfaceFactory.Message.ShowMessage(e.Message);
            }
            try
            {
                GetShippingProvider();
            }
            catch (Exception e)
            {
                UserInterfaceFactory.Message.ShowMessage(e.Message);
            }
            #endregion
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            // Turning the wait state off also sets WaitMessage to null.
            set
            {
                if (this._isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                    if (!_isWaiting)
                    { 
                        WaitMessage = null;
                    }
                }
            }
        }

        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// One instance per ShopId for the life of the process. The lock covers both the lookup and
        /// the constructor, so two threads asking for the same shop get the same object.
        /// </summary>
        static readonly Dictionary<long, ProductBLL> _instance = new Dictionary<long, ProductBLL>();

        /// <summary>
        /// The constructor only starts the background load, so the returned instance may still be
        /// loading when a caller uses it. IsWaiting shows when that load is still running.
        /// </summary>
        public static ProductBLL CreateInstance(OnlineShop currentShop)
        {
            lock (_instance)
            {
                ProductBLL bll;
                if (!_instance.TryGetValue(currentShop.ShopId, out bll))
                {
                    bll = new ProductBLL(currentShop);
                    _instance[currentShop.ShopId] = bll;
                }
                return bll;
            }
        }

        /// <summary>
        /// Replaced as a whole collection, so the change notification fires only when a new list is
        /// assigned.
        /// </summary>
        private ReadOnlyCollection<WarehouseInfoList> _warehouseInfos;
        /// <summary>
        /// 本地平台仓库信息
        /// </summary>
        public ReadOnlyCollection<WarehouseInfoList> WarehouseInfos
        {
            get { return _warehouseInfos; }
            set
            {
                if (_warehouseInfos != value)
                {
                    _warehouseInfos = value;
                    this.OnPropertyChanged("WarehouseInfos");
                }
            }
        }
        /// <summary>
        /// 从平台获取仓库信息
        /// </summary>
        /// <returns></returns>
        public void GetWarehouseList()
        {
            // A null response keeps the previously loaded WarehouseInfos. API exceptions go to the
            // caller, which shows them during initial load.
            var res = this._logisticsApi.GetWarehouseList();
            if (res != null)
            {
                WarehouseInfos = res.WarehouseList.ToReadOnlyCollection();
            }
        }

        private ReadOnlyCollection<TikTokDeliveryService> _deliveryOptionInfos;
        /// <summary>
        /// 本地配送方式信息
        /// </summary>
        public ReadOnlyCollection<TikTokDeliveryService> DeliveryOptionInfos
        {
            get { return _deliveryOptionInfos; }
            set
            {
                if (_deliveryOptionInfos != value)
                {
                    _deliveryOptionInfos = value;
                    this.OnPropertyChanged("DeliveryOptionInfos");
                }
            }
        }

        /// <summary>
        /// TikTok平台获取配送方式信息
        /// </summary>
        /// <returns></returns>
        public void GetShippingProvider()
        {
            // Replaces the whole collection with the provider list returned by the logistics API,
            // wrapped with ToReadOnlyCollection.
            DeliveryOptionInfos = this._logisticsApi.GetShippingProvider().ToReadOnlyCollection();
        }



        /// <summary>
        /// Summary rows for every local product of the shop. Saves, syncs and deletes update it
        /// through the ForThread helpers, and its CollectionChanged triggers a full recount.
        /// </summary>
        public ObservableCollection<TikTokProductSimply> Datas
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
        /// Guard that allows one full sync per shop instance at a time. It is set in
        /// DownloadProduct and cleared by the task's TaskCompleted handler.
        /// </summary>
        bool IsDownloadProductIng = false;
        /// <summary>
        /// 同步产品  条件：onlineStatus不传则同步全部状态
        /// </summary>
        /// <param name="isCover"></param>
        /// <param name="onlineStatus"></param>
        public GTATask DownloadProduct(bool isCover, TikTokOnlineStatus[] onlineStatus)
        {
            // While a sync is running, a second call shows a message and returns null, so callers
            // must handle a null task.
            if (!IsDownloadProductIng)
            {
                this.IsDownloadProductIng = true;
                string taskName;
                // The task title lists the chosen statuses by description. Otherwise it uses the
                // "all products" wording.
                if (onlineStatus.IsEmptyAndGreaterThanZero())
                {
                    taskName = string.Format(Lang.SyncProductByState, CurrentShop.ToString(), string.Join(",", onlineStatus.Select(o => o.GetDescription())));
                }
                else
                {
                    taskName = string.Format(Lang.SyncAllProducts, CurrentShop.ToString());
                }

                // The task runs downloadALL with isCover and onlineStatus passed through
                // unchanged. The handler below re-enables DownloadProduct when the task completes.
                GTATask task = new GTATask(taskName, (Action<bool, TikTokOnlineStatus[], GTATask>)this.downloadALL, true, true, isCover, onlineStatus);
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

        private void Task_TaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.IsDownloadProductIng = false;
        }

        /// <summary>
        /// Returns the OnlineIds of local rows whose status is in the given list. Rows with no
        /// status or no OnlineId are excluded, and an empty status list gives an empty result. For
        /// example, statuses [Live] with rows (Live,"1"), (Draft,"2") and (Live,"") give ["1"].
        /// </summary>
        private List<string> FindProductIds(TikTokOnlineStatus[] onlineStatus)
        {
            if (onlineStatus.IsEmptyAndGreaterThanZero())
            {
                return Datas.Where(s => s.OnlineStatus != null && !s.OnlineId.IsEmpty() && onlineStatus.Contains((TikTokOnlineStatus)s.OnlineStatus)).Select(p => p.OnlineId).ToList();
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// True when a summary row already carries this OnlineId. downloadALL uses it to skip known
        /// products when isCover is false.
        /// </summary>
        private bool IsExistUpdatedProduct(string productId)
        {
            return Datas.Contains(p => p.OnlineId == productId);
        }

        /// <summary>
        /// 判断本地产品标识是否存在存在则更新，否则添加
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isCover">是否覆盖</param>
        /// <param name="isDownloadImg">是否下载图片</param>
        private bool SaveOrUpdateLocalProduct(TikTokProductInfo product, bool isCover = true, bool isDownloadImg = false, bool IsSynchronization = false)
        {
            try
            {
                if (product.CategoryName.IsEmpty())
                {
                    var categoryInfo = ProductCategoryBLL.SelectProductCategoryId(product.Categoryid)?.FirstOrDefault();
                    if (categoryInfo != null)
                    {
                        product.CategoryName = categoryInfo.DisplayName;
                    }
                    else
                    {
                        // When the category cannot be resolved, the name is the fixed prefix
                        // followed by the raw id. For id 123 that is the prefix plus "123".
                        product.CategoryName = "未知类目" + product.Categoryid;
                    }
                }
                if (product.BrandName.IsEmpty())
                {
                    // The brand name is looked up in the brand list of the product's category by
                    // Brandid. If no brand matches, BrandName becomes null.
                    var brands = ProductCategoryBLL.GetBrands(product.Categoryid);
                    if (brands.IsEmptyAndGreaterThanZero())
                    {
                        product.BrandName = brands.FirstOrDefault(s => s.Id == product.Brandid)?.Name;
                    }
                }

                #region 更新或添加
                TikTokProductSimply tempProSimply = null;
                if (product.Id > 0)
                {
                    tempProSimply = Datas.FirstOrDefaultForThread(f => f.Id == product.Id);
                }
                if (tempProSimply == null && !string.IsNullOrWhiteSpace(product.OnlineId))
                {
                    tempProSimply = Datas.FirstOrDefaultForThread(f => f.OnlineId == product.OnlineId);
                    product.ProductIdentity = tempProSimply?.ProductIdentity;
                }
                if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                {
                    product.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
                }
                // Runs before any branch, so it must follow the ProductIdentity assignment above,
                // which fixes the folder. Remote images are fetched only when isDownloadImg is
                // true. Local files are copied or watermarked either way.
                this.DownloadProductImages(product, isDownloadImg);
                if (tempProSimply != null)
                {
                    // With isCover, the incoming product overwrites the local record but keeps the
                    // local Id, Marks and LocalCreateTime. SourceList is also kept only when
                    // IsSynchronization is true.
                    if (isCover)
                    {
                        product.Id = tempProSimply.Id;
                        product.Marks = tempProSimply.Marks;
                        if (IsSynchronization)
                        {
                            product.SourceList = tempProSimply.SourceList;
                        }
                        product.LocalCreateTime = tempProSimply.LocalCreateTime;
                        this._productDAL.UpdateProduct(product);
                        var currentProSimply = TikTokProductSimply.ProductConverSimply(product);
                        Datas.InsertOrReplaceForThread(currentProSimply, (x, y) => x.Id == y.Id);
                        return true;
                    }
                    else
                    {
                        // Without isCover, the stored record is reloaded and only OnlineStatus is
                        // taken from the incoming product. All other local edits survive.
                        var localProduct = this._productDAL.GetById(tempProSimply.Id, MarkBLL.Instance.Items.ToArray());
                        localProduct.OnlineStatus = product.OnlineStatus;
                        this._productDAL.UpdateProduct(localProduct);
                        var currentProSimply = TikTokProductSimply.ProductConverSimply(localProduct);
                        Datas.InsertOrReplaceForThread(currentProSimply, (x, y) => x.Id == y.Id);
                        return true;
                    }
                }
                else
                {
                    // New products get both local timestamps set to the same moment before Save.
                    // The summary row is then inserted into Datas, matching on Id.
                    product.LocalCreateTime = DateTime.Now;
                    product.LocalUpdateTime = DateTime.Now;
                    this._productDAL.Save(product);
                    var currentProSimply = TikTokProductSimply.ProductConverSimply(product);
                    Datas.InsertOrReplaceForThread(currentProSimply, (x, y) => x.Id == y.Id);
                    return true;
                }
                #endregion
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Rewrites every image and file reference of the product into its local folder, which is
        /// created on demand. Main images are named PImg{n}_, the size chart SImg1_, description
        /// images DImg{n}_, SKU images VImg{n}_, certification images CImg{n}_ and certification
        /// files File{n}_. Each name gets a random suffix from GetNewFileName, so the prefixes only
        /// need to group files and do not need to be unique.
        /// </summary>
        public void DownloadProductImages(TikTokProductInfo product, bool isDownload)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }
            // The folder comes from ProductIdentity. A null identity falls back to the shared "0"
            // folder.
            string savePath = this.GetProductImagePath(product.ProductIdentity);

            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            ImageWaterMark waterMark = ImageWaterMark.EnsureInstance(this.CurrentShop);

            if (product.Images != null && product.Images.Any())
            {
                var images = product.Images;
                for (int i = 0; i < product.Images.Length; i++)
                {
                    // The prefix numbering starts at 1, so index 0 becomes PImg1_. The product's
                    // minimum price is passed along for watermark drawing.
                    images[i].ImgUrl = this.SaveImageFrom(product.Images[i].ImgUrl, string.Format("PImg{0}_", i + 1), savePath, isDownload, product.Images[i].IsWatermark, waterMark, product.GetMinPrice());
                }
                product.Images = images;
            }

            if (product.Sizechart != null)
            {
                if (!string.IsNullOrWhiteSpace(product.Sizechart?.ImgUrl))
                {
                    product.Sizechart.ImgUrl = this.SaveImageFrom(product.Sizechart.ImgUrl, "SImg1_", savePath, isDownload, false, waterMark, product.GetMinPrice());
                }
            }

            string html = product.Description;
            if (!string.IsNullOrWhiteSpace(product.Description))
            {
                var htmlDom = new HtmlAgilityPack.HtmlDocument();
                htmlDom.LoadHtml(product.Description);
                var imgNodes = htmlDom.DocumentNode.SelectNodes("//img");
                if (imgNodes != null)
                {
                    int i = 0;
                    foreach (var node in imgNodes)
                    {
                        // The src value is HTML-decoded before use and re-encoded when written
                        // back. The custom watermark attribute is read as a boolean and removed
                        // afterwards, so it never remains in the saved HTML.
                        string srcUrl = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                        if (!string.IsNullOrWhiteSpace(srcUrl))
                        {
                            bool isWater = node.GetAttributeValue("watermark", false);
                            // The counter only advances for tags with a non-blank src, so DImg
                            // numbers stay consecutive across skipped tags.
                            i++;
                            srcUrl = this.SaveImageFrom(srcUrl, string.Format("DImg{0}_", i), savePath, isDownload, isWater, waterMark, product.GetMinPrice());
                            node.SetAttributeValue("src", HttpUtility.HtmlEncode(srcUrl));
                            if (isWater)
                            {
                                node.Attributes.Remove("watermark");
                            }
                        }
                    }
                    html = htmlDom.DocumentNode.InnerHtml;
                }
                product.Description = html;
            }


            // The loop only runs when at least one SKU has a sales attribute with an image object.
            if (product.SkuInfo?.Contains(s => s.SalesAttributes?.Contains(i => i?.SkuImg != null) == true) == true)
            {
                int j = 0;
                foreach (var item in product.SkuInfo)
                {
                    // The prefix number is the SKU's position, so all attribute images of the
                    // third SKU share the VImg3_ prefix.
                    j++;
                    // When SalesAttributes is null, the lifted comparison against a null count is
                    // false, so that SKU is skipped.
                    for (int i = 0; i < item.SalesAttributes?.Count(); i++)
                    {
                        if (item.SalesAttributes[i].SkuImg != null && !string.IsNullOrWhiteSpace(item.SalesAttributes[i].SkuImg.ImgUrl))
                        {
                            item.SalesAttributes[i].SkuImg.ImgUrl = this.SaveImageFrom(item.SalesAttributes[i].SkuImg.ImgUrl, string.Format("VImg{0}_", j), savePath, isDownload, item.SalesAttributes[i].SkuImg.IsWatermark, waterMark, product.GetMinPrice());
                        }
                    }
                }
            }
            if (product.Certifications.IsEmptyAndGreaterThanZero())
            {
                List<TikTokCertifications> tikTokCertifications = new List<TikTokCertifications>();
                // One counter is shared by images and files across all certifications. For
                // example, one certification with two images and one single-URL file gives CImg1_,
                // CImg2_ and File3_.
                int f = 0;
                foreach (var item in product.Certifications)
                {
                    if (item.Images.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var image in item.Images)
                        {
                            f++;
                            image.ImgUrl = this.SaveImageFrom(image.ImgUrl, string.Format("CImg{0}_", f), savePath, isDownload, false, waterMark, product.GetMinPrice());
                        }
                    }
                    if (item.Files.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var file in item.Files)
                        {
                            for (int i = 0; i < file.Urls.Length; i++)
                            {
                                f++;
                                // Files go through SaveFileFrom, which never downloads a remote
                                // URL. Only local files outside the product folder are copied.
                                file.Urls[i] = this.SaveFileFrom(file.Urls[i], string.Format("File{0}_", f), savePath);
                            }
                        }
                    }
                    tikTokCertifications.Add(item);
                }
                if (tikTokCertifications.IsEmptyAndGreaterThanZero()) 
                {
                    product.Certifications = tikTokCertifications.ToArray();

                }
            }
        }


        /// <summary>
        /// Copies a local file into saveUrl under a fresh name and returns that path. Remote URLs,
        /// files already under saveUrl and missing local files return the input unchanged. Blank
        /// arguments throw.
        /// </summary>
        public string SaveFileFrom(string fileUrl,string fileName,string saveUrl)
        {
            if (string.IsNullOrWhiteSpace(fileUrl))
            {
                throw new Exception("待保存文件地址为空!");
            }
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new Exception("未指定新保存文件名称!");
            }
            // The extension is taken from the part before any query string. For example, a path
            // ending in cert.pdf?v=2 gives ".pdf". The name is chosen even when no copy happens.
            var newFileName = GetNewFileName(saveUrl, fileName, Path.GetExtension(fileUrl.Split('?')[0]));
            if (Uri.TryCreate(fileUrl.CompletionUri(), UriKind.Absolute, out Uri uri))
            {
                if (uri.IsFile)
                {
                    // The substring test against saveUrl means a file already inside the product
                    // folder is not copied again.
                    if (File.Exists(uri.LocalPath) && !fileUrl.Contains(saveUrl))
                    {
                        File.Copy(uri.LocalPath, newFileName);
                        return newFileName;
                    }
                    return fileUrl;
                }
            }
            return fileUrl;
        }

        /// <summary>
        /// 图片下载统一调用
        /// </summary>
        /// <param name="imgUrl"></param>
        /// <param name="fileName"></param>
        /// <param name="saveUrl"></param>
        /// <returns></returns>
        public string SaveImageFrom(string imgUrl, string fileName, string saveUrl, bool isDownload, bool isWatermark, ImageWaterMark watermark, decimal minPrice)
        {
            if (string.IsNullOrWhiteSpace(imgUrl))
            {
                throw new Exception("待下载图片地址为空!");
            }
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new Exception("未指定新保存图片名称!");
            }
            // The extension comes from the URL path without its query string. A blank extension
            // makes GetNewFileName use ".jpg".
            var newFileName = GetNewFileName(saveUrl, fileName, Path.GetExtension(imgUrl.Split('?')[0]));
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out Uri uri))
            {
                if (uri.IsFile)
                {
                    // A local image is watermarked into a new file when a setting exists and
                    // either the image asks for it or auto watermark is on for a file not already
                    // inside saveUrl. Otherwise it is copied unchanged.
                    if (watermark.Setting != null && (isWatermark || (watermark.Setting.AutoWatermark && !imgUrl.Contains(saveUrl))))
                    {
                        using (var waterMarker = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                        {
                            waterMarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName, minPrice.ToDouble(0));
                        }
                        return newFileName;
                    }
                    else if (File.Exists(uri.LocalPath) && !imgUrl.Contains(saveUrl))
                    {
                        File.Copy(uri.LocalPath, newFileName);
                        return newFileName;
                    }
                    return imgUrl;
                }
                else if (isDownload)
                {
                    // For a remote image the bytes are saved first, then watermarked in place on
                    // the same file. Remote files are never inside saveUrl, so the auto-watermark
                    // setting alone is enough here.
                    using (WebClient myWebClient = new WebClient())
                    {
                        // The download goes through PostWebRequest, which issues a GET despite its
                        // name.
                        byte[] bytes = PostWebRequest(uri.AbsoluteUri);
                        File.WriteAllBytes(newFileName, bytes);
                        if (watermark.Setting != null)
                        {
                            if (isWatermark || watermark.Setting.AutoWatermark)
                            {
                                using (var waterMarker = new Watermarker(newFileName, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    waterMarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName, minPrice.ToDouble(0));
                                }
                            }
                        }
                        return newFileName;
                    }
                }
            }
            return imgUrl;
        }

        /// <summary>
        /// Performs a GET with a 120-second timeout and a 100-second read/write timeout. It copies
        /// the response body into memory in 1 KB chunks until Read returns 0, then returns all the
        /// bytes.
        /// </summary>
        public static byte[] PostWebRequest(string postUrl)
        {
            try
            {
                RequestHelper.CreateSecurityProtocol();
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(new Uri(postUrl));
                request.ProtocolVersion = HttpVersion.Version11;
                request.KeepAlive = true;
                request.Credentials = CredentialCache.DefaultCredentials;
                request.ReadWriteTimeout = 100000;
                request.Timeout = 120000;
                request.Method = "GET";
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream s = response.GetResponseStream();
                MemoryStream stream = new MemoryStream();
                byte[] buffer = new byte[1024];
                while (true)
                {
                    int read = s.Read(buffer, 0, 1024);
                    if (read == 0)
                    {
                        break;
                    }
                    stream.Write(buffer, 0, read);
                }
                response.Close();
                return stream.ToArray();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 获取一个不存在的文件
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="prefixName"></param>
        /// <param name="extensionName"></param>
        /// <returns></returns>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string newFile;
            do
            {
                newFile = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + (string.IsNullOrWhiteSpace(extensionName) ? ".jpg" : extensionName));
            } while (File.Exists(newFile));
            return newFile;
        }


        /// <summary>
        /// Collects the products saved during the latest full sync. It is reset at the start of
        /// each run.
        /// </summary>
        private List<TikTokProductInfo> productInfos;
        /// <summary>
        /// Runs as a two-step task. Step 1 pages through the online list for each status and saves
        /// products. Step 2 fetches details one by one for local products with those statuses that
        /// step 1 did not see online. Failures from both steps are collected into one list that is
        /// attached to the task.
        /// </summary>
        private void downloadALL(bool isCover, TikTokOnlineStatus[] onlineStatus, GTATask task)
        {
            productInfos = new List<TikTokProductInfo>();
            int successNumber = 0;
            int unsuccessNumber = 0;
            int notfid = 0;
            // Only a null argument falls back to all seven statuses. An empty array is used as is
            // and fetches nothing.
            var status = onlineStatus ??
                         new[]
                         {
                             TikTokOnlineStatus.SellerDeactivated,
                             TikTokOnlineStatus.Failed,
                             TikTokOnlineStatus.Pending,
                             TikTokOnlineStatus.PlatformDeactivated,
                             TikTokOnlineStatus.Freeze,
                             TikTokOnlineStatus.Draft,
                             TikTokOnlineStatus.Live
                         };
            // The local OnlineIds are read through
            // AppContext.asyncOperation.SynchronizationContext.Send, the same path used for
            // IsExistUpdatedProduct below, so Datas is read there rather than on the task thread.
            List<string> productIds = AppContext.asyncOperation.SynchronizationContext.Send(FindProductIds, status);
            ObservableCollection<FailureDetailsEntity> FailureList = new ObservableCollection<FailureDetailsEntity>();

            int totle = 0;
            foreach (var selectStatus in status)
            {
                long tatolCount = 0;
                // tatolPageNumber starts at 1 so the first page is always requested. tatol numbers
                // products within one status in the progress message.
                long tatolPageNumber = 1;
                long tatol = 1;
                for (int i = 1; i <= tatolPageNumber; i++)
                {
                    // CheckIsPause runs before each page request, and the message is refreshed
                    // before each one.
                    task.CheckIsPause();
                    if (i == 1)
                    {
                        task.Message = $"第1/2步，正在获取“{selectStatus.GetDescription()}”状态下的产品……";
                    }
                    // The list call returns the status's total in tatolCount and records its own
                    // failures in FailureList.
                    var products = this._productAPI.GetProductList(i, PageSize, selectStatus, null, null, null, null, null, out tatolCount, FailureList);
                    if (products.Any())
                    {
                        foreach (var product in products)
                        {
                            task.Message = string.Format($"第1/2步，正在获取“{selectStatus.GetDescription()}”状态下的产品……(第{tatol++}，共{tatolCount}个产品)");
                            totle++;
                            // When isCover is false, products already present in Datas are neither
                            // saved nor collected. They still count toward the total.
                            if (isCover || !AppContext.asyncOperation.SynchronizationContext.Send(IsExistUpdatedProduct, product.OnlineId))
                            {
                                // Saved with the isDownloadImg argument false and synchronization
                                // on, so remote images stay as URLs and the local SourceList is
                                // kept.
                                this.SaveOrUpdateLocalProduct(product, isCover, false, true);
                                this.productInfos.Add(product);
                            }
                            // Every product seen online is removed here, so only local products
                            // missing from the online list remain for step 2.
                            productIds.Remove(product.OnlineId);
                        }
                    }
                    // Ceiling division, recalculated after each page. For example, a total of 250
                    // gives (250+99)/100 = 3 pages, and a total of 0 gives 0, so the loop stops
                    // after the first request.
                    tatolPageNumber = (tatolCount + PageSize - 1) / PageSize;
                }
            }
            // Failures reported by the list calls are counted before step 2 adds its own.
            unsuccessNumber = FailureList.Count();
            string notfidMessage = string.Empty;
            if (productIds.Any())
            {
                for (int i = 0; i < productIds.Count; i++)
                {
                    totle++;
                    task.CheckIsPause();
                    task.Message = $"第2/2步，正在更新产品……(第{i + 1}/{productIds.Count}个)\r\n成功：{successNumber}个，失败：{unsuccessNumber}个{notfidMessage}";
                    var productId = productIds[i];
                    try
                    {
                        // DownloadSingle returning null or throwing both become failure entries
                        // keyed by the product's id. The loop continues with the next id.
                        if (this.DownloadSingle(productId, isCover) != null)
                        {
                            successNumber++;
                        }
                        else
                        {
                            unsuccessNumber++;
                            FailureList.Add(new FailureDetailsEntity(productIds[i], "接口同步失败", this.CurrentShop));
                        }
                    }
                    catch (Exception ex)
                    {
                        unsuccessNumber++;
                        FailureList.Add(new FailureDetailsEntity(productIds[i], ex.Message, this.CurrentShop));
                    }
                    if (notfid > 0)
                    {
                        notfidMessage = $"，后台已不存在产品{notfid}个，将移至回收站";
                    }
                }
            }
            // The total combines step-1 products with step-2 ids. The failure list is attached as
            // task data only when it has entries.
            if (FailureList.Any())
            {
                task.Data = FailureList;
                task.Message = $"产品同步已完成，共同步产品{totle}个，同步失败{unsuccessNumber}个{notfidMessage}。";
            }
            else
            {
                task.Message = $"产品同步已完成，共同步产品{totle}个{notfidMessage}。";
            }
        }

        /// <summary>
        /// Loads the full record by local id with the current marks attached.
        /// </summary>
        public TikTokProductInfo QureyLocalProductById(int localId)
        {
            return this._productDAL.GetById(localId, MarkBLL.Instance.Items.ToArray());
        }

        /// <summary>
        /// 另存为新产品
        /// </summary>
        /// <param name="productInfo"></param>
        /// <returns></returns>
        public bool SaveAsProduct(TikTokProductInfo productInfo)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(productInfo.Error))
                {
                    throw new Exception(productInfo.Error);
                }
                var cloneproduct = productInfo.Clone();
                cloneproduct.Id = 0;
                cloneproduct.OnlineId = null;
                cloneproduct.OnlineStatus = null;
                cloneproduct.ProductIdentity = null;
                cloneproduct.LocalState = TikTokLocalState.None;
                return this.SaveOrUpdateLocalProduct(cloneproduct);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 获取产品图片存储路径
        /// </summary>
        /// <param name="productIdentity"></param>
        /// <returns></returns>
        public string GetProductImagePath(string productIdentity)
        {
            if (productIdentity == null)
            {
                productIdentity = "0";
            }
            return System.IO.Path.Combine(this._imageRootPath, productIdentity);
        }


        /// <summary>
        /// 调用接口单个下载产品
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="isConver">是否覆盖本地</param>
        /// <returns></returns>
        public TikTokProductInfo DownloadSingle(string productId, bool isConver = true)
        {
            if (productId.IsEmpty())
            {
                throw new ArgumentOutOfRangeException("productId");
            }
            try
            {
                var product = this._productAPI.GetProductDetail(productId, false);
                this.SaveOrUpdateLocalProduct(product, isConver, false, true);
                return product;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// 批量发布产品
        /// </summary>
        /// <param name="products"></param>
        /// <param name="task"></param>
        public void ReleaseProductBatch(TikTokProductSimply[] products, GTATask task)
        {
            if (products == null || !products.Any())
            {
                throw new Exception("产品数据不能为空!");
            }
            int success = 0,
                fail = 0,
                all = products.Count();
            var i = 0;
            foreach (var proSimple in products)
            {
                i++;
                task.CheckIsPause();
                task.Message = string.Format($"正在批量发布产品...成功：{success} 失败：{fail} 总共：{all}");
                var productInfo = this._productDAL.GetById(proSimple.Id, MarkBLL.Instance.Items.ToArray());
                if (this.ReleaseProduct(productInfo, false))
                {
                    success++;
                }
                else
                {
                    fail++;
                }
            }
            task.Message = string.Format($"批量发布完成...成功：{success} 失败：{fail} 总共：{all}");
        }

        /// <summary>
        ///创建与更新产品
        /// </summary>
        /// <param name="product"></param>
        public bool ReleaseProduct(TikTokProductInfo product, bool isVerifierError = false)
        {
            bool taskState = string.IsNullOrEmpty(product.OnlineId);
            // Shared by every upload of this product, keyed by image content. An identical picture
            // used as a main image and in the description is uploaded only once per call.
            Dictionary<string, string> imgErrorCache = new Dictionary<string, string>();
            List<string> errorList = new List<string>();
            try
            {
                // Validation returns true or throws. A throw lands in the catch below and marks
                // the product as failed.
                if (!this.Validation(product))
                {
                    return false;
                }
                this.UpLoadMasterImg(imgErrorCache, product.Images, taskState, errorList);
                this.UpLoadSkuImg(imgErrorCache, product.SkuInfo, taskState, errorList);
                if (product.Sizechart != null && !string.IsNullOrWhiteSpace(product.Sizechart.ImgUrl) && string.IsNullOrWhiteSpace(product.Sizechart.Id))
                {
                    var sResult = this.UpLoadImg(imgErrorCache, TikTokImageType.SiztChart, product.Sizechart.ImgUrl, taskState, errorList);
                    product.Sizechart.ImgUrl = sResult.ResultUrl;
                    product.Sizechart.Id = sResult.Id;
                }
                product.Description = this.UpLoadDetailImg(imgErrorCache, product.Description, taskState, errorList);
                this.UpLoadCerImg(imgErrorCache, product.Certifications, taskState, errorList);
                this.UpLoadVideo(product.Video, errorList);
                // The upload helpers only collect errors. All of them are thrown here as one
                // message, before any online create or edit call is made.
                if (errorList.IsEmptyAndGreaterThanZero())
                {
                    throw new Exception(string.Join(Environment.NewLine, errorList));
                }
                if (!taskState)
                {
                    this._productAPI.EditProduct(product);
                }
                else
                {
                    // A create call stores the returned id, which is why the detail refresh below
                    // checks OnlineId again.
                    product.OnlineId = this._productAPI.CreateProduct(product);
                }

                if (!product.OnlineId.IsEmpty())
                {
                    // The product is read back after create or edit so the stored status and
                    // online timestamps match the platform.
                    var remoteProduct = this._productAPI.GetProductDetail(product.OnlineId, false);
                    product.OnlineStatus = remoteProduct.OnlineStatus;
                    product.Onlinecreatetime = remoteProduct.Onlinecreatetime;
                    product.OnlineUpdateTime = remoteProduct.OnlineUpdateTime;
                }
                product.LocalState = TikTokLocalState.None;
                // Runs only on success. By then the uploaded references have replaced local paths,
                // so the product folder's temporary images are deleted.
                DeleteProductImgTemp(product);
                return true;
            }
            catch (Exception e)
            {
                product.ErrorMessage = e.Message;
                product.LocalState = TikTokLocalState.PublishFail;
                return false;
            }
            finally
            {
                this.SaveOrUpdateLocalProduct(product, true);
            }
        }

        /// <summary>
        /// Deletes the product's image folder and everything in it, if the folder exists.
        /// </summary>
        private void DeleteProductImgTemp(TikTokProductInfo product)
        {
            string productPath = GetProductImagePath(product);
            if (Directory.Exists(productPath))
            {
                Directory.Delete(productPath, true);
            }
        }

        /// <summary>
        /// 获取产品图片存储路径
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public string GetProductImagePath(TikTokProductInfo product)
        {
            string productIdentity = product.ProductIdentity;
            if (product.ProductIdentity == null)
            {
                productIdentity = product.Id.ToString();
            }
            return System.IO.Path.Combine(this._imageRootPath, productIdentity);
        }

        /// <summary>
        /// Uploads only the first video entry, and only when the video has no Id yet and that entry
        /// has a MainUrl. The upload name is the MD5 of the base64 data plus the original
        /// extension. On success MainUrl and Id take the uploaded values. On failure an error
        /// naming Posturl is added to errorList.
        /// </summary>
        private void UpLoadVideo(TikTokVideo video, List<string> errorList)
        {
            try
            {
                if (video != null && string.IsNullOrWhiteSpace(video.Id) && video.VideoInfos.IsEmptyAndGreaterThanZero() && !string.IsNullOrWhiteSpace(video.VideoInfos[0].MainUrl))
                {
                    var fileData = GetFileData(video.VideoInfos[0].MainUrl);
                    var extenName = Path.GetExtension(video.VideoInfos[0].MainUrl);
                    var result = this._uploadApi.UploadFile(fileData, fileData.GetMD5Hash() + extenName);
                    video.VideoInfos[0].MainUrl = result.Url;
                    video.Id = result.Id;
                }
            }
            catch (Exception e)
            {
                errorList.Add("视频文件上传失败，链接：" + video.Posturl + ",原因：" + e.Message);
            }
        }

        /// <summary>
        /// Certification images without an Id are uploaded as Certifications images. Files without
        /// an Id go to UpLoadFile. Null or empty input returns at once.
        /// </summary>
        private void UpLoadCerImg(Dictionary<string, string> imgCache, TikTokCertifications[] certifications, bool isCreate, List<string> errorList)
        {
            if (!certifications.IsEmptyAndGreaterThanZero())
            {
                return;
            }
            foreach (var certification in certifications)
            {
                if (certification.Images.IsEmptyAndGreaterThanZero())
                {
                    foreach (var image in certification.Images)
                    {
                        if (!string.IsNullOrWhiteSpace(image.ImgUrl) && string.IsNullOrWhiteSpace(image.Id))
                        {
                            var result = this.UpLoadImg(imgCache, TikTokImageType.Certifications, image.ImgUrl, isCreate, errorList);
                            image.ImgUrl = result.ResultUrl;
                            image.Id = result.Id;
                        }
                    }
                }
                if (certification.Files.IsEmptyAndGreaterThanZero())
                {
                    foreach (var file in certification.Files)
                    {
                        if (string.IsNullOrWhiteSpace(file.Id))
                        {
                            this.UpLoadFile(file, errorList);
                        }
                    }
                }
            }
        }

        //资质文件
        private void UpLoadFile(TikTokFilesInfo file, List<string> errorList)
        {

            if (file == null)
            {
                return;
            }
            for (int i = 0; i < file.Urls.Length; i++)
            {
                try
                {
                    var fileData = GetFileData(file.Urls[i]);
                    var result = this._uploadApi.UploadFile(fileData, fileData.GetMD5Hash() + ".pdf");
                    file.Urls[i] = result.Url;
                    file.Name = result.FileName;
                    file.Id = result.Id;
                    file.Type = result.FileType;
                }
                catch (Exception e)
                {
                    errorList.Add("资质文件上传失败,链接：" + file.Urls[i] + ",原因：" + e.Message);
                }
            }
        }

        /// <summary>
        /// 产品详情图片上传
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        private string UpLoadDetailImg(Dictionary<string, string> imgCache, string description, bool isCreate, List<string> errorList)
        {
            if (description == null)
            {
                return null;
            }
            var htmlDom = new HtmlAgilityPack.HtmlDocument();
            htmlDom.LoadHtml(description);
            var imgNodes = htmlDom.DocumentNode.SelectNodes("//img");
            if (imgNodes != null)
            {
                foreach (var node in imgNodes)
                {
                    string srcUrl = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                    if (!string.IsNullOrWhiteSpace(srcUrl))
                    {
                        var result = this.UpLoadImg(imgCache, TikTokImageType.Description, srcUrl, isCreate, errorList);
                        // On success, any earlier failure marker is removed, both the class and
                        // the title.
                        if (result.IsSuccess)
                        {
                            node.SetAttributeValue("src", HttpUtility.HtmlEncode(result.ResultUrl));
                            if (node.GetAttributeValue("class", string.Empty) == DetailUploadFailClassName)
                            {
                                node.Attributes.Remove("class");
                                node.Attributes.Remove("title");
                            }
                        }
                        else
                        {
                            // On failure the tag is marked with the failure class and the encoded
                            // error as its title. Its src is set back to the decoded original, so
                            // a later publish can retry it.
                            var preClassName = node.GetAttributeValue("class", string.Empty);
                            if (!string.IsNullOrWhiteSpace(preClassName) && preClassName == DetailUploadFailClassName)
                            {
                                node.SetAttributeValue("title", string.Empty);
                            }
                            node.SetAttributeValue("class", DetailUploadFailClassName);
                            node.SetAttributeValue("title", HttpUtility.HtmlEncode(result.ErrorMessage));
                            node.SetAttributeValue("src", srcUrl);
                        }
                    }
                }
            }
            return htmlDom.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// 规格图片处理
        /// </summary>
        /// <param name="skuInfo"></param>
        private void UpLoadSkuImg(Dictionary<string, string> imgCache, TikTokProductSku[] skuInfo, bool isCreate, List<string> errorList)
        {
            if (!skuInfo.IsEmptyAndGreaterThanZero())
            {
                return;
            }
            foreach (var product in skuInfo)
            {
                if (product.SalesAttributes != null)
                {
                    foreach (var saleAttribute in product.SalesAttributes)
                    {
                        if (!string.IsNullOrWhiteSpace(saleAttribute.SkuImg.ImgUrl) && string.IsNullOrWhiteSpace(saleAttribute.SkuImg.Id))
                        {
                            var result = this.UpLoadImg(imgCache, TikTokImageType.Attribute, saleAttribute.SkuImg.ImgUrl, isCreate, errorList);
                            saleAttribute.SkuImg.ImgUrl = result.ResultUrl;
                            saleAttribute.SkuImg.Id = result.Id;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 产品主图处理
        /// </summary>
        /// <param name="images"></param>
        private void UpLoadMasterImg(Dictionary<string, string> imgCache, TikTokImageInfo[] images, bool isCreate, List<string> errorList)
        {
            if (!images.IsEmptyAndGreaterThanZero())
            {
                return;
            }
            foreach (var img in images)
            {
                if (!string.IsNullOrWhiteSpace(img.ImgUrl) && string.IsNullOrWhiteSpace(img.Id))
                {
                    var result = this.UpLoadImg(imgCache, TikTokImageType.Prodcut, img.ImgUrl, isCreate, errorList);
                    img.ImgUrl = result.ResultUrl;
                    img.Id = result.Id;
                }
            }
        }
        /// <summary>
        /// 图片上传
        /// </summary>
        /// <param name="imageInfos"></param>
        /// <param name="imageType"></param>
        /// <returns></returns>
        public List<TikTokImageInfo> ImgUploads(List<TikTokImageInfo> imageInfos, TikTokImageType imageType)
        {
            Dictionary<string, string> imgErrorCache = new Dictionary<string, string>();
            List<string> errorList = new List<string>();

            foreach (var img in imageInfos)
            {
                if (!string.IsNullOrWhiteSpace(img.ImgUrl) && string.IsNullOrWhiteSpace(img.Id))
                {
                    var result = this.UpLoadImg(imgErrorCache, imageType, img.ImgUrl, false, errorList);
                    if (result.IsSuccess)
                    {
                        img.ImgUrl = result.ResultUrl;
                        img.Id = result.Id;
                    }
                    else
                    {
                        img.IsUploadFailed = true;
                    }
                }
            }
            return imageInfos;
        }

        /// <summary>
        /// The result starts as a success that keeps the original URL, which is what callers get
        /// when no upload is needed. An upload happens when creating, or when NeedUpload says the
        /// URL is not platform-hosted. The base64 image data serves as both the payload and the
        /// cache key, so a cache hit returns the earlier URL without a second upload.
        /// </summary>
        public ImgUploadResult UpLoadImg(Dictionary<string, string> imgCache, TikTokImageType imgType, string imgUrl, bool isCreate, List<string> errorList)
        {
            ImgUploadResult result = new ImgUploadResult();
            result.ResultUrl = imgUrl;
            result.IsSuccess = true;
            if (isCreate || this.NeedUpload(imgUrl))
            {
                var fileData = GetFileData(imgUrl);
                //判断是否有相同图片缓存，有则直接取缓存
                if (imgCache.TryGetValue(fileData, out string resultUrl))
                {
                    result.ResultUrl = resultUrl;
                    result.IsSuccess = true;
                }
                else
                {
                    try
                    {
                        var resultObj = this._uploadApi.UploadImage(fileData, imgType);
                        // The cache is only filled after a successful upload, so a failed image is
                        // retried when it appears again in the same call.
                        imgCache.Add(fileData, resultObj.Url);
                        result.ResultUrl = resultObj.Url;
                        result.Id = resultObj.Id;
                        result.IsSuccess = true;
                    }
                    catch (Exception e)
                    {
                        // Upload failure is reported through errorList and IsSuccess, and
                        // ResultUrl keeps the original URL. ReleaseProduct throws after all
                        // uploads have run, so one message lists every failure.
                        errorList.Add(imgType.GetDisplayName() + "上传失败：链接：" + imgUrl + ",原因：" + e.Message);
                        result.IsSuccess = false;
                        result.ErrorMessage = e.Message;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Downloads the image bytes and base64-encodes them. Both UpLoadImg and the file and video
        /// uploads use this as the upload payload.
        /// </summary>
        private string GetFileData(string imgUrl)
        {
            return Convert.ToBase64String(ImageUtility.DownloadImage(imgUrl));
        }
        /// <summary>
        /// Null or empty URLs and URLs containing the platform's image host string need no upload.
        /// Every other URL does.
        /// </summary>
        private bool NeedUpload(string imgUrl)
        {

            if (string.IsNullOrEmpty(imgUrl))
            {
                return false;
            }
            if (imgUrl.Contains(".ibyteimg.com"))
            {
                ///来自平台的地址，判定为不需要上传
                return false;
            }
            return true;
        }

        /// <summary>
        /// 预保存同时验证输入框内容为平台需要的数据格式
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool EnsureLocalLatest(TikTokProductInfo product, bool isConver = true, bool isVerifierError = true)
        {
            try
            {
                if (isVerifierError)
                {
                    if (this.Validation(product))
                    {
                        if (product.LocalState == TikTokLocalState.Draft)
                        {
                            product.LocalState = TikTokLocalState.None;
                        }
                        else if (product.LocalState == TikTokLocalState.None && !product.OnlineId.IsEmpty())
                        {
                            product.LocalState = TikTokLocalState.Changed;
                        }
                    }
                }
                return this.SaveOrUpdateLocalProduct(product, isConver);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 产品保存验证
        /// </summary>
        private bool Validation(TikTokProductInfo product)
        {
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }
            var errorList = new List<string>();
            if (!string.IsNullOrWhiteSpace(product.Error))
            {
                errorList.Add(product.Error);
            }
            if (product.Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var img in product.Images)
                {
                    if (img != null)
                    {
                        // GetSize1 runs before HasError is read, so each image's error state is
                        // refreshed before the check.
                        img.GetSize1();
                        if (!string.IsNullOrWhiteSpace(img.ErrorMessage) && img.HasError)
                        {
                            errorList.Add("主图:" + img.ImgUrl + " " + img.ErrorMessage);
                        }
                    }
                }
            }

            if (product.SkuInfo.IsEmptyAndGreaterThanZero())
            {
                // A SellerSku is reported once when it repeats within this product or exists on
                // another local product, as checked by ExistSellerSku with this product's Id. For
                // example, SKUs "A","A","B" report A once. Blank codes are ignored.
                foreach (var item in product.SkuInfo.Where(o => !o.SellerSku.IsEmpty()).GroupBy(s => s.SellerSku).ToDictionary(x => x.Key, x => x.Count()))
                {
                    if (item.Value > 1 || this._productDAL.ExistSellerSku(item.Key, product.Id))
                    {
                        errorList.Add($"商品编码（{item.Key}）重复！");
                    }
                }

                foreach (var item in product.SkuInfo)
                {
                    // When the product requires an identity code, every SKU needs both a code type
                    // and a code. One message is added for each SKU that lacks them.
                    if (product.HasIdentityCode)
                    {
                        if (!item.IdentifierCodeType.HasValue || item.IdentifierCode.IsEmpty())
                        {
                            errorList.Add("产品识别码为必填项");
                        }
                    }
                    if (item.Error.IsEmptyAndGreaterThanZero())
                    {
                        errorList.Add(item.Error);
                    }
                    if (item.StockInfo.IsEmptyAndGreaterThanZero())
                    {
                        errorList.AddRange(item.StockInfo.Where(s => !s.Error.IsEmpty()).Select(s => s.Error));
                    }
                }
            }

            // Only the first variant's value images are size-checked.
            if (product.SkuVariantInfo.IsEmptyAndGreaterThanZero())
            {
                if (product.SkuVariantInfo.FirstOrDefault().Values.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in product.SkuVariantInfo.FirstOrDefault().Values)
                    {
                        if (item.SkuImg != null)
                        {
                            item.SkuImg.GetSize1();
                            if (item.SkuImg.HasError)
                            {
                                errorList.Add("规格图片:" + item.SkuImg.ImgUrl + " " + item.SkuImg.ErrorMessage);
                            }
                        }
                    }
                }


                /// 规格变体验证
                /// 变体1如选择就存到这里
                List<TikTokSaleVariant> tempSaleVariant = new List<TikTokSaleVariant>();
                // Variants with values are collected in order. Within each one, repeated value
                // names are reported once for that variant, and each value's own error is added.
                foreach (var saleVariant in product.SkuVariantInfo)
                {
                    if (saleVariant.Values.IsEmptyAndGreaterThanZero())
                    {
                        tempSaleVariant.Add(saleVariant);
                        if (saleVariant.Values.GroupBy(s => s.ValueName).Contains(s => s.Count() > 1))
                        {
                            errorList.Add($"规格({saleVariant.Name})：规格值重复，请检查");
                        }
                        errorList.AddRange(saleVariant.Values.Where(s => !s.Error.IsEmpty()).Select(s => s.Error));
                    }
                }
                //变体一无效则不需要验证变体二
                if (tempSaleVariant.IsEmptyAndGreaterThanZero())
                {
                    //变体一第二个不为空，验证两个变体是否一致
                    if (tempSaleVariant.Count > 1 && tempSaleVariant[0].Name == tempSaleVariant[1].Name)
                    {
                        errorList.Add("规格一与规格二不可选择相同");
                    }

                    // Either none or all of the first variant's values must have an image. For
                    // example, three values with two images is an error.
                    var imgVariant = tempSaleVariant[0].Values.Where(s => s.SkuImg != null && !s.SkuImg.ImgUrl.IsEmpty());
                    //变体图数量一致
                    if (imgVariant.IsEmptyAndGreaterThanZero() && imgVariant.Count() != tempSaleVariant[0].Values.Length)
                    {
                        errorList.Add($"SKU图片数量不一致！");
                    }
                }
            }

            // Blank messages are dropped before deciding whether to throw.
            if (errorList.Where(y => !string.IsNullOrWhiteSpace(y)).Count() > 0)
            {
                throw new Exception(string.Join("\r\n", errorList.Where(y => !string.IsNullOrWhiteSpace(y))));
            }
            return true;
        }

        /// <summary>
        /// 本地保存为草稿
        /// </summary>
        /// <param name="productInfo"></param>
        /// <returns></returns>
        public bool SaveDraft(TikTokProductInfo productInfo)
        {
            productInfo = productInfo.Clone();
            productInfo.LocalState = TikTokLocalState.Draft;
            return this.EnsureLocalLatest(productInfo, true, false);
        }

        /// <summary>
        /// 标记删除
        /// </summary>
        /// <param name="proSimply"></param>
        /// <returns></returns>
        public bool SetDeleteProduct(params TikTokProductSimply[] proSimply)
        {
            var all = proSimply.Length;
            if (this._productDAL.SetDeleteProduct(proSimply.Select(s => s.Id).ToArray()))
            {
                for (int index = 0; index < proSimply.Length; index++)
                {
                    WaitMessage = string.Format($"正在删除...{index + 1}/{all}");
                    proSimply[index].LocalState = TikTokLocalState.Delete;
                    Datas.InsertOrReplaceForThread(proSimply[index]);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="proSimply"></param>
        /// <returns></returns>
        public bool DeleteProduct(params TikTokProductSimply[] proSimply)
        {
            var all = proSimply.Length;
            if (this._productDAL.DeleteProduct(proSimply.Select(s => s.Id).ToArray()))
            {
                for (int index = 0; index < proSimply.Length; index++)
                {
                    WaitMessage = string.Format($"正在删除...{index + 1}/{all}");
                    Datas.RemoveForThread(proSimply[index]);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used as a collection view predicate. Anything that is not a TikTokProductSimply is
        /// rejected. A product must first pass the selected search node, or any product passes when
        /// no node is selected.
        /// </summary>
        public bool Filter(object value)
        {
            var product = value as TikTokProductSimply;
            if (product != null)
            {
                if (this.SelectedSearchItem == null || this.SelectedSearchItem.Filter(product))
                {
                    // HasSearch is only true after Search stored keys, so _searchKeys is set on
                    // these paths.
                    if (this.HasSearch)
                    {
                        // Precise mode compares whole values by upper-casing both sides. Fuzzy
                        // mode below uses case-insensitive substring matching. Id and OnlineId are
                        // compared exactly in both modes, so the key "12" never matches Id 123.
                        if (_isPrecise)
                        {
                            // Mode 0 first tries an exact local Id or OnlineId, then an exact
                            // Subject, any single SKU code or the category name.
                            if (_isSingle == 0)
                            {
                                if (_searchKeys != null)
                                {
                                    if (_searchKeys.Contains(product.Id.ToString()) || (!string.IsNullOrWhiteSpace(product.OnlineId) && _searchKeys.Contains(product.OnlineId)))
                                    {
                                        return true;
                                    }
                                }
                                foreach (var item in _searchKeys)
                                {
                                    if (product.Subject != null)
                                    {
                                        if ((product.Subject?.ToUpper() ?? "") == (item?.ToUpper() ?? ""))
                                        {
                                            return true;
                                        }
                                    }
                                    if (product.SkuCode != null && product.SkuCode != null)
                                    {
                                        // SkuCode holds codes separated by ';', and each one is
                                        // compared on its own. For example, "A1;B2" matches the
                                        // key "b2" here, and it matches the key "b" only in fuzzy
                                        // mode.
                                        var skuCodes = product.SkuCode.Split(';');
                                        foreach (var skuCode in skuCodes)
                                        {
                                            if ((skuCode?.ToUpper() ?? "") == (item?.ToUpper() ?? ""))
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                    if (product.CategoryName != null)
                                    {
                                        if ((product.CategoryName?.ToUpper() ?? "") == (item?.ToUpper() ?? ""))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            else if (_isSingle == 1)
                            {
                                // Modes 1 to 5 restrict matching to a single field.
                                if (_searchKeys != null)
                                {
                                    if (_searchKeys.Contains(product.Id.ToString()))
                                    {
                                        return true;
                                    }
                                }
                            }
                            else if (_isSingle == 2)
                            {
                                if (_searchKeys != null && !string.IsNullOrWhiteSpace(product.OnlineId) && _searchKeys.Contains(product.OnlineId))
                                {
                                    return true;
                                }
                            }
                            else if (_isSingle == 3)
                            {
                                foreach (var item in _searchKeys)
                                {
                                    if (product.Subject != null)
                                    {
                                        if ((product.Subject?.ToUpper() ?? "") == (item?.ToUpper() ?? ""))
                                        {
                                            return true;
                                        }
                                    }

                                }
                            }
                            else if (_isSingle == 4)
                            {
                                foreach (var item in _searchKeys)
                                {

                                    if (product.SkuCode != null && product.SkuCode != null)
                                    {
                                        var skuCodes = product.SkuCode.Split(';');
                                        foreach (var skuCode in skuCodes)
                                        {
                                            if ((skuCode?.ToUpper() ?? "") == (item?.ToUpper() ?? ""))
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (_isSingle == 5)
                            {
                                foreach (var item in _searchKeys)
                                {
                                    if (product.CategoryName != null)
                                    {
                                        if ((product.CategoryName?.ToUpper() ?? "") == (item?.ToUpper() ?? ""))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Fuzzy mode works like precise mode, except that Subject, SkuCode and
                            // CategoryName match when they contain a key, ignoring case. SkuCode
                            // is searched as a whole string, not split.
                            if (_isSingle == 0)
                            {
                                if (_searchKeys != null)
                                {
                                    if (_searchKeys.Contains(product.Id.ToString()) || (!string.IsNullOrWhiteSpace(product.OnlineId) && _searchKeys.Contains(product.OnlineId)))
                                    {
                                        return true;
                                    }
                                }
                                foreach (var item in _searchKeys)
                                {
                                    if (product.Subject != null && product.Subject.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                    if (product.SkuCode != null && product.SkuCode.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                    if (product.CategoryName != null && product.CategoryName.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                            else if (_isSingle == 1)
                            {
                                if (_searchKeys != null)
                                {
                                    if (_searchKeys.Contains(product.Id.ToString()))
                                    {
                                        return true;
                                    }
                                }
                            }
                            else if (_isSingle == 2)
                            {
                                if (_searchKeys != null && !string.IsNullOrWhiteSpace(product.OnlineId) && _searchKeys.Contains(product.OnlineId))
                                {
                                    return true;
                                }
                            }
                            else if (_isSingle == 3)
                            {
                                foreach (var item in _searchKeys)
                                {
                                    if (product.Subject != null && product.Subject.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                            else if (_isSingle == 4)
                            {
                                foreach (var item in _searchKeys)
                                {
                                    if (product.SkuCode != null && product.SkuCode.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                            else if (_isSingle == 5)
                            {
                                foreach (var item in _searchKeys)
                                {
                                    if (product.CategoryName != null && product.CategoryName.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no text search, passing the node filter is enough.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fetches and overwrites each given online product in order. Blank ids are skipped without
        /// counting as failures, and any fetch or save error adds the id to the failure list. The
        /// task is optional. When present, it gets pause checks, progress and a closing message
        /// that lists failed ids on a new line.
        /// </summary>
        public void DownloadSelectProductByProSimply(string[] OnlineIds, GTATask task)
        {
            if (OnlineIds != null)
            {
                List<string> List = new List<string>();
                for (int i = 0; i < OnlineIds.Length; i++)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        task.Message = string.Format($"同步产品" + OnlineIds[i]);
                    }

                    try
                    {
                        if (!string.IsNullOrWhiteSpace(OnlineIds[i]))
                        {
                            var product = this._productAPI.GetProductDetail(OnlineIds[i]);
                            this.SaveOrUpdateLocalProduct(product, true);
                        }
                    }
                    catch
                    {
                        if (!string.IsNullOrWhiteSpace(OnlineIds[i]))
                        {
                            List.Add(OnlineIds[i]);
                        }
                    }
                }
                string s = List.Any() ? Environment.NewLine + "失败产品ID：" + string.Join(",", List) : string.Empty;
                if (task != null)
                {
                    task.Message = $"同步完成 失败{List.Count()}个 {s}";
                }
            }
        }
        /// <summary>
        /// Same flow keyed by each summary's OnlineId, with the Subject shown as progress. Rows
        /// without an OnlineId are skipped and not counted as failures.
        /// </summary>
        public void DownloadSelectProductByProSimply(TikTokProductSimply[] proSimples, GTATask task)
        {
            if (proSimples != null)
            {
                List<string> List = new List<string>();
                for (int i = 0; i < proSimples.Length; i++)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        task.Message = string.Format($"同步产品" + proSimples[i].Subject);
                    }

                    try
                    {
                        if (!string.IsNullOrWhiteSpace(proSimples[i].OnlineId))
                        {
                            var product = this._productAPI.GetProductDetail(proSimples[i].OnlineId);
                            this.SaveOrUpdateLocalProduct(product, true);
                        }
                    }
                    catch
                    {
                        if (!string.IsNullOrWhiteSpace(proSimples[i].OnlineId))
                        {
                            List.Add(proSimples[i].OnlineId);
                        }
                    }
                }
                string s = List.Any() ? Environment.NewLine + "失败产品ID：" + string.Join(",", List) : string.Empty;
                if (task != null)
                {
                    task.Message = $"同步完成 失败{List.Count()}个 {s}";
                }
            }
        }

        /// <summary>
        /// Loads each full record in the given order, one DAL call per id, through
        /// QureyLocalProductById.
        /// </summary>
        public TikTokProductInfo[] GetSelectedItemsForDatail(int[] proLocalIds)
        {
            List<TikTokProductInfo> infos = new List<TikTokProductInfo>();
            foreach (var item in proLocalIds)
            {
                infos.Add(this.QureyLocalProductById(item));
            }
            return infos.ToArray();
        }
    }
}
