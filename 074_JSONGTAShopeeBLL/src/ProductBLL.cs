/*
 * Keeps one product workspace per Shopee shop: it loads local product summaries from the DAL,
 * resolves the shop's country, currency and categories through the platform APIs, and exposes the
 * results as observable collections that a bound UI can watch. Instances come only from
 * CreateInstance, which caches them by ShopId. The constructor builds the search tree and hands
 * InitLoadProductList to ThreadProxy with DefaultCallBack as its callback, so Datas stays null
 * until that load assigns it. Every later change to Datas updates the per-node counts in the
 * search tree, and Search plus Filter decide which products a view shows. Sync and image-download
 * methods run inside GTATask jobs and report progress through task.Message.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Net.NetworkInformation;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json;

namespace JSON.GTA.Shopee.BLL
{
    public partial class ProductBLL
        : System.ComponentModel.INotifyPropertyChanged
    {
        #region 事件

        /// <summary>
        /// The attribute targets the backing delegate field, so subscribers are not carried along
        /// if this object is serialized.
        /// </summary>
        [field: NonSerialized()]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性值改变触发
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        /// <summary>
        /// 触发属性改变
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null, so nothing is raised.
            if (_propertyChanged != null)
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion 事件

        /// <summary>
        /// Created per shop in the constructor; it supplies both the summary list for Datas and
        /// full products by local ID.
        /// </summary>
        private readonly JSON.GTA.Shopee.DAL.IProductDAL _productDAL;
        private readonly ProductCategoryBLL _productCategoryBLL;

        /// <summary>
        /// The product API serves non-CBT stores, while the CNSC API further down serves CBT
        /// stores; GetOnlineProduct and InitLoadProductList branch on ShopeeStoreType to choose
        /// between them.
        /// </summary>
        private readonly JSON.GTA.Shopee.API.ProductAPI _productAPI;
        private readonly JSON.GTA.Shopee.API.MediaApi _mediaApi;
        private readonly JSON.GTA.Shopee.API.ProductCnscApi _productCnscApi;
        private readonly OfflineProductAPI _offlineProductAPI;

        private const int PageSize = 5;

        private readonly string _imageRootPath;
        private readonly JSON.GTA.BLL.VideoBLL _videoBLL;

        private System.Collections.Generic.List<JSON.GTA.Shopee.Entity.ShopeeProduct> productInfos;
        private System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Entity.ExcelTemplateInfo> _exportSheet;
        private System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Entity.OfflineProductCategory> _categorys;
        private System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Shopee.Entity.OfflineProduct> _products;
        private int _pageCount;
        private string _offlineSearch;
        private JSON.GTA.Entity.OfflineCategory _selectCategory = JSON.GTA.Entity.OfflineCategory.Collect;
        private int _offPageSize = 100;
        private int _pageIndex = 1;

        /// <summary>
        /// Copied from the shop in the constructor and used to pick the CBT or non-CBT branch for
        /// logistics, currency and online product lookup.
        /// </summary>
        public StoreType ShopeeStoreType { get; private set; }

        #region 属性

        #region IsWait 是否预加载中

        private bool _isWait;

        /// <summary>
        /// 是否预加载中
        /// </summary>
        public bool IsWait
        {
            set
            {
                // Notification is raised only on a real change, so reassigning the same value does
                // not disturb bound views.
                if (_isWait != value)
                {
                    _isWait = value;
                    this.OnPropertyChanged("IsWait");
                }
            }
            get
            {
                return _isWait;
            }
        }

        #endregion IsWait 是否预加载中

        #region WaitMessage 预加载提示

        private string _waitMessage;

        /// <summary>
        /// 预加载提示
        /// </summary>
        public string WaitMessage
        {
            set
            {
                // Same change-only notification as IsWait; DefaultCallBack resets it to an empty
                // string when loading ends.
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
            get
            {
                return _waitMessage;
            }
        }

        #endregion WaitMessage 预加载提示

        #region Datas 所有产品

        private System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Shopee.Entity.ShopeeProductSimply> _datas;

        /// <summary>
        /// 所有产品
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Shopee.Entity.ShopeeProductSimply> Datas
        {
            set
            {
                // Replacing the collection rebuilds every search-node count from the new items and
                // then attaches the change handler, so later adds and removes adjust counts one
                // item at a time. The handler is attached to the new value, so a null assignment
                // would fail there; every assignment in this class passes a new collection.
                if (_datas != value)
                {
                    _datas = value;
                    this.OnPropertyChanged("Datas");
                    IninCount();
                    this.Datas.CollectionChanged += SummaryProducts_CollectionChanged;
                }
            }
            get
            {
                return _datas;
            }
        }

        #endregion 所有产品

        #region UsedProductCategoryList 产品目录

        private System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Shopee.Entity.ProductCategory> _usedProductCategoryList;

        /// <summary>
        /// 产品目录
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<JSON.GTA.Shopee.Entity.ProductCategory> UsedProductCategoryList
        {
            set
            {
                if (_usedProductCategoryList != value)
                {
                    _usedProductCategoryList = value;
                    this.OnPropertyChanged("UsedProductCategoryList");
                }
            }
            get
            {
                return _usedProductCategoryList;
            }
        }

        #endregion UsedProductCategoryList 产品目录

        #region CurrentShop

        /// <summary>
        /// 当前所选店铺
        /// </summary>
        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        #endregion CurrentShop

        #region SearchRoot 搜索项

        /// <summary>
        /// Built once in InitSearchRoot and never reassigned; it is the tree whose nodes hold the
        /// counts and filters used by Filter.
        /// </summary>
        private ProductSearchItem _searchRoot;

        /// <summary>
        /// 搜索
        /// </summary>
        public ProductSearchItem SearchRoot
        {
            get
            {
                return _searchRoot;
            }
        }

        #endregion SearchRoot 搜索项

        #region 搜索项

        private SearchItem _selectedSearchItem;

        /// <summary>
        /// 搜索项
        /// </summary>
        public SearchItem SelectedSearchItem
        {
            get
            {
                return _selectedSearchItem;
            }
            set
            {
                // A non-null node is marked selected; null falls back to the first child of the
                // root, so the selection is never left empty once the tree exists.
                if (value != null)
                {
                    _selectedSearchItem = value;
                    if (!_selectedSearchItem.IsSelected)
                        _selectedSearchItem.IsSelected = true;
                }
                else
                    _selectedSearchItem = this._searchRoot.ChildNodes[0];
                // Changing the node also clears any keyword search (empty text turns HasSearch
                // off) and raises Refresh, so views re-filter against the new node alone.
                this.Search(string.Empty, false);
                OnPropertyChanged("SelectedSearchItem");
            }
        }

        #endregion 搜索项

        #region HasSearch 是否已搜索

        private bool _hasSearch;

        /// <summary>
        /// 是否已搜索
        /// </summary>
        public bool HasSearch
        {
            get { return _hasSearch; }
        }

        /// <summary>
        /// Filled by Search and read by Filter only while HasSearch is true; blank text switches
        /// the search off without clearing these arrays.
        /// </summary>
        private long[] _searchIds;
        private string[] _searchKeys;

        /// <summary>
        /// 搜索产品
        /// </summary>
        /// <param name="searchText">搜索关键字</param>
        /// <param name="isSingle">是否将关键路当作一个查询条件</param>
        public void Search(string searchText,
            bool isSingle)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // With isSingle the whole trimmed text is one key; otherwise it is split on
                // spaces, ASCII commas and full-width commas with empty pieces dropped. Example:
                // "123, red shirt" gives keys "123", "red" and "shirt".
                if (isSingle)
                    this._searchKeys = new string[] { searchText.Trim() };
                else
                    this._searchKeys = searchText
                            .Split(new char[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                List<long> ids = new List<long>();
                foreach (var item in this._searchKeys)
                {
                    long id;
                    // Any key that parses as a long also becomes an ID candidate; in the example
                    // above _searchIds is [123], and the text keys are still tried as substrings.
                    if (long.TryParse(item.Trim(), out id))
                        ids.Add(id);
                }
                this._searchIds = ids.ToArray();
                this._hasSearch = true;
            }
            else
                this._hasSearch = false;
            // Raised whether the search was set or cleared, so listeners always re-run Filter
            // after a call.
            OnRefresh();
        }

        /// <summary>
        /// 已经刷新时触发
        /// </summary>
        public event EventHandler Refresh;

        /// <summary>
        /// 通知刷新
        /// </summary>
        protected void OnRefresh()
        {
            if (Refresh != null)
                Refresh(this, EventArgs.Empty);
        }

        #endregion HasSearch 是否已搜索

        #region CurrencyCode 货币代码
        private string _currencyCode;
        /// <summary>
        /// 货币代码
        /// </summary>

        public string CurrencyCode
        {
            get
            {
                return _currencyCode;
            }

            set
            {
                if (_currencyCode != value)
                {
                    _currencyCode = value;
                    this.OnPropertyChanged("CurrencyCode");
                }
            }
        }

        public string CountryCode { get; private set; }

        #endregion

        #endregion 属性

        /// <summary>
        /// 重建构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        private ProductBLL(JSON.GTA.Entity.OnlineShop currentShop)
        {
            // Order matters: the shop, category BLL, DAL and API handles must exist before
            // InitSearchRoot, whose default selection already calls Search, and before the product
            // load starts.
            ShopeeStoreType = currentShop.StoreType;
            this._productCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
            this.CurrentShop = currentShop;
            // 数据
            this._productDAL = JSON.GTA.Shopee.DAL.DALFactory.EnsureInstance.CreateProductDAL(currentShop);
            this._offlineProductAPI = OfflineProductAPI.EnsureInstance(currentShop);
            this._productAPI = JSON.GTA.Shopee.API.ProductAPI.Current;
            _mediaApi = JSON.GTA.Shopee.API.MediaApi.Current;
            _productCnscApi = ProductCnscApi.Current;
            this._imageRootPath = currentShop.GetPlatformImagePath();
            this.InitSearchRoot(currentShop);
            this.LoadedProducts += ProductBLL_LoadedProducts;
            // Set before the load starts so a bound UI shows the wait state; DefaultCallBack
            // clears both values.
            this.IsWait = true;
            this.WaitMessage = "正在初始化产品数据，请稍后...";
            // InitLoadProductList fills Datas and categories; DefaultCallBack then ends the wait
            // state, raises LoadedProducts and handles errors.
            ThreadProxy.Execute(this.InitLoadProductList, DefaultCallBack, null);
            this.LoadedProducts -= ProductBLL_LoadedProducts;
            this._videoBLL = new JSON.GTA.BLL.VideoBLL(currentShop);
        }

        private void ProductBLL_LoadedProducts(object sender, EventArgs e)
        {
            // Nothing to count until Datas has been assigned.
            if (this.Datas == null)
                return;

            this.IninCount();
            this.Datas.CollectionChanged += SummaryProducts_CollectionChanged;
        }

        /// <summary>
        /// Accepts a ShopeeProductSimply directly or converts a ShopeeProduct; any other object
        /// returns false. A product passes when the selected node accepts it (or no node is
        /// selected) and, if a search is active, it matches either an ID or a text key. Example:
        /// with key "red", a product whose Subject is "Red Shirt" passes because the match ignores
        /// case.
        /// </summary>
        public bool Filter(object value)
        {
            var pro = value as ShopeeProductSimply;
            if (pro == null && value is ShopeeProduct)
                pro = ShopeeProductSimply.ProductConverSimply(value as ShopeeProduct);

            if (pro != null && (this.SelectedSearchItem == null || this.SelectedSearchItem.Filter(pro)))
                if (this.HasSearch)
                {
                    // IDs are checked first against both the local ID and the online ProductId,
                    // which is null for products that were never published.
                    if (this._searchIds != null &&
                        (this._searchIds.Contains(pro.ProLocalId)
                            || (pro.ProductId != null && this._searchIds.Contains(pro.ProductId.Value))))
                        return true;
                    // Each text key is tried in turn against subject, SKU, variation SKUs and
                    // variation attribute values, and the first substring hit accepts the product.
                    foreach (var searchKey in this._searchKeys)
                    {
                        if (pro.Subject != null && pro.Subject.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                            return true;
                        if (pro.Sku != null && pro.Sku.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                            return true;
                        if (!string.IsNullOrWhiteSpace(pro.VariationSkus) && pro.VariationSkus.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                            return true;
                        if (pro.VariationAttr != null && pro.VariationAttr
                            .Contains(s => s.Values?
                                .Contains(v => v.Value?.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0) == true))
                            return true;
                    }
                }
                else
                    return true;
            return false;
        }

        /// <summary>
        /// This overload accepts every product. Because overload resolution prefers the more
        /// specific parameter type, a call whose argument is statically a ShopeeProductSimply binds
        /// here rather than to Filter(object).
        /// </summary>
        public virtual bool Filter(JSON.GTA.Shopee.Entity.ShopeeProductSimply value)
        {
            return true;
        }

        /// <summary>
        /// 本地产品预加载完成时
        /// </summary>
        public event EventHandler LoadedProducts;

        /// <summary>
        /// 触发本地加载产品完成
        /// </summary>
        private void OnLoadedProducts()
        {
            // Raised from DefaultCallBack once loading has finished, whether or not it failed.
            if (LoadedProducts != null)
                LoadedProducts(this, EventArgs.Empty);
        }

        private void SummaryProducts_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // Add counts the new items in, Remove counts the old items out, and Move and Replace
            // do both, so a Move nets to zero. Any other action, such as Reset, rebuilds all
            // counts from Datas.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.CountBatchCalc(e.NewItems, true);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    this.CountBatchCalc(e.OldItems, false);
                    break;

                case NotifyCollectionChangedAction.Move:
                    this.CountBatchCalc(e.OldItems, false);
                    this.CountBatchCalc(e.NewItems, true);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    this.CountBatchCalc(e.OldItems, false);
                    this.CountBatchCalc(e.NewItems, true);
                    break;

                default:
                    this.IninCount();
                    break;
            }
            // The original collection event is forwarded to this class's own CollectionChanged
            // subscribers after the counts are updated.
            if (this.CollectionChanged != null)
                this.CollectionChanged(this, e);
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;

        /// <summary>
        /// Clears every count in the tree before adding Datas back, so a full recount never doubles
        /// the numbers.
        /// </summary>
        private void IninCount()
        {
            this.SearchRoot.CountClear();
            this.CountBatchCalc(this.Datas, true);
        }

        private void CountBatchCalc(System.Collections.IEnumerable items, bool isAdd = true)
        {
            this.CountBatchCalc(this.SearchRoot, items, isAdd);
        }

        private void CountBatchCalc(SearchItem searchItem, System.Collections.IEnumerable items, bool isAdd = true)
        {
            // A null list, as in the event args for actions that carry no items, leaves the counts
            // untouched.
            if (items != null)
                foreach (var item in items)
                {
                    // Items are handed on as ShopeeProductSimply; the counts are updated starting
                    // from the root node.
                    searchItem.CountCalc(item as ShopeeProductSimply, isAdd);
                }
        }

        #region 搜索节点创建

        private void InitSearchRoot(JSON.GTA.Entity.OnlineShop currentShop)
        {
            // The tree depends on the shop, so it is rebuilt per instance. The default selection
            // is the first child of the third top-level node, which requires the root to have at
            // least three children and that node to have at least one.
            this._searchRoot = JSON.GTA.Shopee.BLL.ProductSearchItem.CreateRootSearchItem(currentShop);
            this.SelectedSearchItem = this._searchRoot.ChildNodes[2].ChildNodes[0];
        }

        #endregion 搜索节点创建

        public void UpdateCurrency(ShopeeProduct product)
        {
            // Prices are converted from the product's currency to the shop currency and rounded to
            // two decimals.
            product.Price = RateHelper.Current.GetRateConverPrice(product.Price,
                    product.Currency, this.CurrentShop.ToCurrency(), false).ToRound(2);
            if (product.Variations.IsEmptyAndGreaterThanZero())
                foreach (var variation in product.Variations)
                {
                    // Variation prices are converted from the same source currency as the main
                    // price.
                    variation.Price = RateHelper.Current.GetRateConverPrice(variation.Price,
                        product.Currency, this.CurrentShop.ToCurrency(), false).ToRound(2);
                }
            // The currency is overwritten only after all conversions because each conversion reads
            // product.Currency as its source; moving this line up would convert variations from
            // the shop currency to itself.
            product.Currency = this.CurrentShop.ToCurrency();
        }

        #region LoadProducts 加载同步的产品

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // Wait state is cleared before LoadedProducts is raised, so handlers already see
            // IsWait false.
            this.IsWait = false;
            this.WaitMessage = string.Empty;

            this.OnLoadedProducts();
            // On failure Datas becomes an empty collection so bindings and counts still have
            // something to work with, and the error text is shown to the user.
            if (result.HasError)
            {
                this.Datas = new ObservableCollection<JSON.GTA.Shopee.Entity.ShopeeProductSimply>();
                UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
            }
            // The follow-up SelectRepeatProducts job is started with no callback, both after a
            // successful load and after a failed one.
            ThreadProxy.Execute(this.SelectRepeatProducts, null, null);
        }

        /// <summary>
        /// 创建有重建机制的单例
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        public static ProductBLL CreateInstance(JSON.GTA.Entity.OnlineShop currentShop)
        {
            // The lock covers both lookup and construction, so concurrent calls for the same
            // ShopId receive the same object. A newly created instance has Datas null until its
            // load assigns it, which IsWait and LoadedProducts signal.
            lock (_instance)
            {
                ProductBLL productBLL;
                if (!_instance.TryGetValue(currentShop.ShopId, out productBLL))
                {
                    productBLL = new ProductBLL(currentShop);
                    _instance[currentShop.ShopId] = productBLL;
                }
                return productBLL;
            }
        }

        /// <summary>
        /// 加载产品
        /// </summary>
        private void InitLoadProductList()
        {
            // Reads every local product summary for this shop, passing the current MarkBLL items
            // to the DAL.
            ShopeeProductSimply[] productSimplies = this._productDAL
                        .GetAllProductSimplys(MarkBLL.Instance.Items
                        .ToArray<MemberMark>());
            // 防止重复生成
            WatermarkTemplateDefaultBLL.EnsureInstance(CurrentShop);
            #region 返回类目列表

            // Any failure while resolving country, currency or categories shows a single message
            // and is otherwise swallowed, so the local product list below is still built.
            try
            {
                if (ShopeeStoreType != StoreType.CBT)
                {
                    // Non-CBT stores use the site code as the country, except PH, where the
                    // country code comes from the shop info instead.
                    this._productAPI.GetLogisticsInfo(CurrentShop);
                    this.CountryCode = this.CurrentShop.ShopSite.ToString();
                    if (this.CurrentShop.ShopSite == ShopSite.PH)
                    {
                        this.CountryCode = _productCategoryBLL.GetShopInfo()?.CountryCode;
                    }

                    this._productCategoryBLL.CountriesCode = this.CountryCode;
                    string currencyCode;
                    // The currency is taken from the country lookup; an unknown country leaves
                    // CurrencyCode unchanged.
                    if (CountryDics.TryGetValue(this.CountryCode, out currencyCode))
                    {
                        this.CurrencyCode = currencyCode;
                    }
                }
                else
                {
                    this._productCnscApi.GetShopListByMerchant(this.CurrentShop);
                    // CBT stores fetch the merchant currency only when the shop does not already
                    // carry one, and the result is stored on the shop for later use.
                    if (CurrentShop.Currency == null)
                    {
                        CurrentShop.Currency = _productCnscApi.GetMerchantCurrency(CurrentShop);
                    }
                    this.CurrencyCode = this.CurrentShop.Currency;
                }
                this.WaitMessage = "正在初始化加载系统类目，请稍后...";
                // The full category list is fetched and saved locally before summaries are matched
                // to categories below.
                JSON.GTA.Shopee.Entity.ProductCategory[] productCategoryEntities = this._productCategoryBLL.GetChildrenPostCategoryById();
                this._productCategoryBLL.SaveCategoryList(productCategoryEntities);
            }
            catch
            {
                UserInterfaceFactory.Message.ShowMessage("站点国家获取失败，数据初始化异常，请检查当前网络是否正常");
            }

            #endregion 返回类目列表

            if (productSimplies != null
                && productSimplies.Any())
            {
                // Only the distinct categories that local products actually use are loaded into
                // UsedProductCategoryList.
                var ids = productSimplies.Select(p => p.CategoryId).Distinct();
                var productCategories = this._productCategoryBLL.SelectCategory(
                            ids == null ? null : ids.ToArray());
                this.UsedProductCategoryList =
                    new ObservableCollection<JSON.GTA.Shopee.Entity.ProductCategory>(productCategories);

                foreach (var item in productSimplies)
                {
                    // Products whose category is not found are labelled with a text that includes
                    // the raw category ID, so they can still be grouped and identified.
                    var itemCategory = productCategories?.FirstOrDefault(f => f.CategoryId == item.CategoryId);
                    if (itemCategory != null)
                        item.CategoryName = itemCategory.CatetoryName;
                    else
                        item.CategoryName = $"未知类目（{item.CategoryId}）";
                    // Summaries carry one price, so the minimum and maximum price are both set to
                    // it.
                    item.MinPrice = item.MaxPrice = item.Price;
                }
                // Assigning Datas here triggers the full count rebuild and attaches the change
                // handler through the setter.
                this.Datas = new ObservableCollection<JSON.GTA.Shopee.Entity.ShopeeProductSimply>(productSimplies);
            }
            else
            {
                // With no local products both collections are empty rather than null, so bindings
                // have a collection to show.
                this.Datas = new ObservableCollection<JSON.GTA.Shopee.Entity.ShopeeProductSimply>();
                this.UsedProductCategoryList = new ObservableCollection<JSON.GTA.Shopee.Entity.ProductCategory>();
            }
        }

        #endregion LoadProducts 加载同步的产品

        #region QureyProductById 通过产品ID查询本地数据

        /// <summary>
        /// 通过产品ID查询本地数据
        /// </summary>
        /// <param name="localID"></param>
        /// <returns></returns>
        public JSON.GTA.Shopee.Entity.ShopeeProduct QureyLocalProductById(int localID)
        {
            // Returns null when the DAL finds no product; otherwise the capture mapping for this
            // shop and local ID is attached before returning.
            var product = this._productDAL.GetOneProduct(localID, JSON.GTA.BLL.MarkBLL.Instance.Items.ToArray<MemberMark>());
            if (product != null)
            {
                product.CaptureMappingInfo = CaptureMappingFileBLL.GetMappingModel(CurrentShop, localID);
            }
            return product;
        }

        #endregion QureyProductById 通过产品ID查询本地数据

        #region 给定店铺货币

        /// <summary>
        /// 获取运输方式
        /// </summary>
        public JSON.GTA.Shopee.Entity.ShopeeLogisticsInfo[] GetLogisticss()
        {
            // CBT stores get an empty array; non-CBT stores get the API result, which is null if
            // the API returns null.
            if (ShopeeStoreType != StoreType.CBT)
            {
                return this._productAPI.GetLogisticsInfo(CurrentShop)?.ToArray();
            }
            else
            {
                return new ShopeeLogisticsInfo[0];
            }
        }

        #endregion 给定店铺货币

        #region 同步产品到本地

        /// <summary>
        /// Allows one full sync at a time per instance; it is set when a task is queued and cleared
        /// by Task_TaskCompleted.
        /// </summary>
        private bool IsDownloadProductIng = false;

        /// <summary>
        /// 指定状态下面同步产品
        /// </summary>
        /// <param name="isCover">是否覆盖</param>
        /// <param name="onlineStatus"></param>
        /// <returns></returns>
        public JSON.GTA.Tasks.GTATask DownloadProduct(bool isCover, ProductOnlineStatus? onlineStatus = null)
        {
            // The task name includes the status when one is given; downloadALL receives isCover
            // and onlineStatus as its arguments.
            if (!IsDownloadProductIng)
            {
                IsDownloadProductIng = true;
                string taskName;
                if (onlineStatus != null)
                {
                    taskName = string.Format(Lang.SyncProductByState, CurrentShop.ToString(), DisplayHelper.GetDisplayName(onlineStatus.Value));
                }
                else
                {
                    taskName = string.Format(Lang.SyncAllProducts, CurrentShop.ToString());
                }
                GTATask task = new GTATask(taskName,
                    new Action<bool, ProductOnlineStatus?, GTATask>(this.downloadALL), true,
                    true,
                    isCover, onlineStatus);
                TaskEngine.AddTask(task);
                task.TaskCompleted += Task_TaskCompleted;
                return task;
            }
            // A second request while a sync is running only shows a message and returns null, so
            // callers must check for null.
            UserInterfaceFactory.Message.ShowMessage("正在同步产品，不可重复操作！");
            return null;
        }

        private void Task_TaskCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Clearing the flag here lets the next DownloadProduct call start a new sync.
            IsDownloadProductIng = false;
        }

        #endregion 同步产品到本地

        #region 下载图片

        public void SaveImage(DownLoadWatermark downLoad, string productPath, int index, string imagePath)
        {
            // The extension is read from the path with any query string removed and falls back to
            // ".jpg". Example: index 0 for "a.png?w=100" with Images gives a file named "Images1_"
            // plus 8 random characters plus ".png".
            string extention = System.IO.Path.GetExtension(imagePath.Split('?')[0]);
            if (string.IsNullOrWhiteSpace(extention))
            {
                extention = ".jpg";
            }
            File.WriteAllBytes(System.IO.Path.Combine(productPath,
                                                           string.Format("{0}{1}_{2}{3}", downLoad.ToString(),
                                                                       (index + 1),
                                                                       StringUtility.BuildRandomString(8),
                                                                       extention)),
                    ImageUtility.ConvertToJPG(ImageUtility.DownloadImage(imagePath)));
        }

        /// <summary>
        /// 下载全部商品图
        /// </summary>
        /// <param name="selectedPath">下载的路径</param>
        /// <param name="aliProductItems">待下载产品商品ID</param>
        public void DownloadImagesPath(DownLoadWatermark[] downLoads, string selectedPath,
            ShopeeProductSimply[] aliProductItems, JSON.GTA.Tasks.GTATask task)
        {
            // The target folder must already exist; only the per-product subfolders are created
            // here.
            if (!System.IO.Directory.Exists(selectedPath))
                throw new Exception("选择保存的文件夹不存在");

            int index = 0;
            var items = aliProductItems;
            foreach (var aliProductItem in items)
            {
                // Checked once per product, so pausing or stopping takes effect between products.
                task.CheckIsPause();
                task.Message = string.Format("正在下载第 {0}/{1} 个产品的图片…", ++index, items.Length);

                // 创建文件夹：当前的文件夹（产品本地ID）
                string productPath = Path.Combine(selectedPath, aliProductItem.ProLocalId.ToString());
                // Each product gets its own subfolder named by its local ID.
                if (!Directory.Exists(productPath))
                    Directory.CreateDirectory(productPath);
                ShopeeProduct productEntity = this.GetLocalProductById(aliProductItem.ProLocalId);

                // 下载图片
                if (downLoads.Contains(DownLoadWatermark.Images)
                    || downLoads.Contains(DownLoadWatermark.MainImage))
                {
                    if (productEntity.Images != null
                        && productEntity.Images.Any())
                    {
                        var tmpImages = productEntity.Images;
                        string[] images = productEntity.Images.Select(o => o.ImageUri).ToArray();
                        if (images.IsEmptyAndGreaterThanZero())
                        {

                            int length = images.Length;
                            // MainImage limits the download to the first image even when Images is
                            // also requested; both options name the files with the Images prefix.
                            if (downLoads.Contains(DownLoadWatermark.MainImage))
                            {
                                length = 1;
                            }

                            for (int i = 0; i < length; i++)
                            {
                                this.SaveImage(DownLoadWatermark.Images, productPath, i, images[i]);
                            }
                        }
                        productEntity.Images = tmpImages;
                    }
                }

                // 尺码图
                if (downLoads.Contains(DownLoadWatermark.SizeChart))
                {
                    // The size chart is saved only when the product has one, always with index 0.
                    if (!string.IsNullOrWhiteSpace(productEntity.SizeChart))
                    {
                        this.SaveImage(DownLoadWatermark.SizeChart, productPath, 0, productEntity.SizeChart);
                    }
                }

                //批量下载SKU图片
                if (downLoads.Contains(DownLoadWatermark.Variation))
                {
                    // Variation images are saved only when at least one attribute value has a
                    // custom image. The index is the value's position within its own attribute, so
                    // files from different attributes can share a number and only the random
                    // suffix keeps their names apart.
                    if (productEntity.VariationAttr?.Contains(s => s.Values.Contains(i => i?.CustomImage != null)) == true)
                    {
                        foreach (var variation in productEntity.VariationAttr)
                        {
                            for (int i = 0; i < variation.Values.Count(); i++)
                            {
                                if (variation.Values[i].CustomImage != null && !string.IsNullOrWhiteSpace(variation.Values[i].CustomImage.ImageUri))
                                {
                                    this.SaveImage(DownLoadWatermark.Variation, productPath, i, variation.Values[i].CustomImage.ImageUri);
                                }
                            }
                        }
                    }
                }
            }
            // The final count is the number of products requested.
            task.Message = String.Format("已经下载完成 {0} 个产品的图片", aliProductItems.Length);
        }

        #endregion 下载图片

        #region 通过产品ID同步产品

        /// <summary>
        /// 从服务器获取产品信息
        /// </summary>
        /// <param name="productIds"></param>
        /// <param name="task"></param>
        public void DownloadByProductIds(long[] productIds, JSON.GTA.Tasks.GTATask task)
        {
            // A null list does nothing. Each ID is fetched and saved on its own, and exceptions
            // are collected by message so one failure does not stop the rest.
            if (productIds != null)
            {
                List<string> errorProducts = new List<string>();
                foreach (var id in productIds)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        // The position comes from IndexOf, so a repeated ID reports the position
                        // of its first occurrence.
                        task.Message = $"当前进度{productIds.IndexOf(id)+1}/{productIds.Length},同步产品{id}";
                    }
                    try
                    {
                        this.SaveOrUpdateLocalProduct(GetOnlineProduct(id), true, false);
                    }
                    catch (Exception e)
                    {
                        errorProducts.Add(e.Message);
                    }
                }
                // Without a task the failures are simply dropped, since there is nowhere to report
                // them.
                if (task == null)
                    return;
                if (errorProducts.Count < 1)
                {
                    task.Message = "同步完成";
                    return;
                }
                // Example: 5 IDs with 2 failures reports 5 synced, 3 succeeded and 2 failed,
                // followed by the failure messages one per line.
                task.Message = string.Format("同步执行完成，同步产品数量[{0}] 成功[{1}]/失败[{2}]{3}失败详情:{4}{5}", productIds.Length, productIds.Length - errorProducts.Count, errorProducts.Count, Environment.NewLine, Environment.NewLine, string.Join(Environment.NewLine, errorProducts));
            }
        }
        private ShopeeProduct GetOnlineProduct(long id)
        {
            ShopeeProduct shopeeProduct;
            // Non-CBT stores read the item from the product API; CBT stores read it from the CNSC
            // global item list and take the first entry, which is null if that list is null or
            // empty.
            if (ShopeeStoreType != StoreType.CBT)
            {
                shopeeProduct = _productAPI.GetProudctInfo(id, CurrentShop);
            }
            else
            {
                shopeeProduct = _productCnscApi.GetGlobalItemInfos(CurrentShop, new long[] { id })?.FirstOrDefault();

            }
            // Custom information from the server is merged into the fetched product before it is
            // returned for saving.
            GetCustomInfoFromServer(shopeeProduct);
            return shopeeProduct;
        }
        /// <summary>
        /// 从服务器同步选中产品
        /// </summary>
        /// <param name="proSimples"></param>
        /// <param name="task"></param>
        public void DownloadSelectProductByProSimply(ShopeeProductSimply[] proSimples, GTATask task)
        {
            if (proSimples != null)
            {
                // Failures are recorded by online ProductId, not by message as in
                // DownloadByProductIds.
                List<long> errorProducts = new List<long>();
                foreach (var pro in proSimples)
                {
                    if (task != null)
                    {
                        task.CheckIsPause();
                        task.Message = $"同步产品{pro.Subject}";
                    }
                    try
                    {
                        // Summaries without an online ProductId are skipped silently and are not
                        // counted as failures.
                        if (pro.ProductId != null)
                            this.SaveOrUpdateLocalProduct(GetOnlineProduct(pro.ProductId.Value), true, false);
                    }
                    catch
                    {
                        if (pro.ProductId != null) errorProducts.Add(pro.ProductId.Value);
                    }
                }
                // The failure list is appended to the summary only when at least one product
                // failed.
                string failedInfo = errorProducts.Any() ? Environment.NewLine + "失败产品ID：" + string.Join(",", errorProducts) : string.Empty;

                if (task != null)
                    task.Message = "同步完成" + $" 失败{errorProducts.Count}个 {failedInfo}";
            }
        }
        #endregion
    }
}
