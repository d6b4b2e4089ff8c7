/*
 * Keeps one cached product service per shop: it loads the shop's simplified product list in the
 * background, shows a wait state while loading, and then resolves category names for the loaded
 * products. The loaded Datas collection feeds three things: the marketing conversions, which turn
 * products into MarketingProductNew records with computed discounts; the Filter predicate, whose
 * result depends on the search fields _isSingle, _isPrecise, _searchIds and _searchKeys; and the
 * category list the view shows. CreateInstance must be used to get an instance, because the
 * constructor is private and starts the load as soon as it runs.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.API;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.IO;

namespace JSON.GTA.Arise.BLL
{
    public partial class ProductBLL : NotifyPropertyBase
    {
        private readonly IProductDAL _productDAL;
        private readonly ProductAPI _productAPI;
        private readonly AriseImagesBLL _imagesBLL;
        private readonly String _imageRootPath;
        private readonly VideoBLL _videoBLL;
        private const int PageSize = 10;
        private bool _isWaiting;
        private string _waitMessage;
        private ObservableCollection<AriseProductSimply> _datas;
        private ObservableCollection<AriseProductCategory> _usedProductCategoryList;
        /// <summary>
        /// Root of the search tree, built by InitSearchRoot in the constructor; Filter itself
        /// consults only SelectedSearchItem.
        /// </summary>
        private ProductSearchItem _searchRoot;
        private SearchItem _selectedSearchItem;
        /// <summary>
        /// Ids a search matches against, compared with both ProLocalId and the platform ProductId
        /// depending on _isSingle.
        /// </summary>
        private long[] _searchIds;
        private string[] _searchKeys;
        /// <summary>
        /// Search mode read by Filter: 0 matches any field, 1 the local id, 2 the ProductId, 3 the
        /// Subject, 4 the SKU codes and 5 the category name; any other value lets no product
        /// through while a search is active.
        /// </summary>
        private int _isSingle;
        /// <summary>
        /// True compares whole values case-insensitively, and false looks for the keyword anywhere
        /// inside the field.
        /// </summary>
        private bool _isPrecise;
        private bool _hasSearch;
        private bool IsDownloadProductIng;
        private const string DetailUploadFailClassName = "ImageUploadFail";
        private ObservableCollection<ExcelTemplateInfo> _exportSheet;



        public ProductCategoryBLL ProductCategoryBLL { get; private set; }
        public OnlineShop CurrentShop { get; private set; }
        public AriseShopSetting ShopSetting { get; private set; }


       




        /// <summary>
        /// Builds the shop's DAL, API and helper services, sets the wait flag and message, then
        /// runs InitLoadProductList off the calling thread with DefaultCallBack as the completion
        /// step. IsWaiting is set before the load starts so the view shows the wait state for the
        /// whole load.
        /// </summary>
        private ProductBLL(OnlineShop currentShop)
        {

            this._productDAL = new ProductDAL(currentShop);
            _productAPI = ProductAPI.EnsureInstance(currentShop);
            _imagesBLL = new AriseImagesBLL(currentShop);
            ProductCategoryBLL = Arise.BLL.ProductCategoryBLL.CreateInstance(currentShop);
            this.CurrentShop = currentShop;
            _videoBLL = new VideoBLL(currentShop);
            ShopSetting = (AriseShopSetting)currentShop.Setting;
            this.InitSearchRoot(CurrentShop);
            this.IsWaiting = true;
            this._imageRootPath = currentShop.GetPlatformImagePath();
            this.WaitMessage = "正在初始化产品数据，请稍后...";
            ThreadProxy.Execute(InitLoadProductList, DefaultCallBack, null);
        }



        /// <summary>
        /// A nullable ProductId that is null compares as false with 0, so products without a
        /// platform id are left out.
        /// </summary>
        public MarketingProductNew[] GetProductDatas()
        {

            var currentProducts = this.Datas.Where(o => o.ProductId > 0);

            return ConvterToMarketingProduct(currentProducts.ToArray());
        }

        /// <summary>
        /// Picks up to `number` distinct products that have a ProductId and converts them, reusing
        /// any entries from MarketingProduct whose ProductID matches. With 0, or with a negative
        /// number, the list stays empty. With a number at or above the count of eligible products,
        /// all of them are returned unshuffled.
        /// </summary>
        public List<MarketingProductNew> RandomProduct(int number, MarketingProductNew[] MarketingProduct)
        {
            var items = this.Datas.Where(m => { return m.ProductId > 0; }).ToList(); ;
            List<AriseProductSimply> list = new List<AriseProductSimply>();
            List<int> pickedIndexes = new List<int>();

            if (number != 0)
            {
                if (number < items.Count)
                {
                    Random r = new Random();
                    // Draws indexes until enough distinct ones are collected; repeats are
                    // discarded, so with 10 items and number 9 the last picks may take many draws.
                    while (pickedIndexes.Count < number)
                    {
                        int indx = r.Next(0, items.Count);
                        if (!pickedIndexes.Contains(indx))
                        {
                            pickedIndexes.Add(indx);
                            list.Add(items[indx]);
                        }
                    }

                }

                else
                {
                    list = items;
                }
            }
            return ConvterToMarketingProduct(list.ToArray(), MarketingProduct).ToList();
        }

        /// <summary>
        /// Builds one marketing record per product, keeping the order of items. A record already in
        /// MarketingProduct with the same ProductID is passed through unchanged, keeping its
        /// earlier prices; a null array makes every record new.
        /// </summary>
        MarketingProductNew[] ConvterToMarketingProduct(AriseProductSimply[] items, MarketingProductNew[] MarketingProduct)
        {
            List<MarketingProductNew> marketings = new List<MarketingProductNew>();

            foreach (var item in items)
            {
                var curmarket = MarketingProduct?.FirstOrDefault(o => o.ProductID == item.ProductId.Value);
                if (curmarket == null)
                {
                    MarketingProductNew marketing = new MarketingProductNew();
                    marketing.ProductID = item.ProductId.Value;
                    marketing.Title = item.Subject;
                    // A discounted product is reloaded in full so prices come from its SKUs:
                    // DiscountPrice is the lowest SKU discount price, and Price is the SkuPrice of
                    // the first SKU with that discount. For example, SKUs (20, 15) and (18, 12)
                    // give DiscountPrice 12, Price 18 and Discount 33. If the reloaded product has
                    // no SKUs, both prices keep their defaults.
                    if (item.MinDiscountPrice != null)
                    {
                        var pro = _productDAL.GetOneProduct(item.ProLocalId, MarkBLL.Instance.Items.ToArray());
                        if (pro.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                        {
                            marketing.DiscountPrice = pro.ProductSkuInfos.Min(o => o.SkuDiscountPrice);
                            marketing.Price = pro.ProductSkuInfos.FirstOrDefault(o => o.SkuDiscountPrice == marketing.DiscountPrice).SkuPrice;
                        }
                    }
                    else
                    {
                        // Without a discount both prices equal MinPrice, so the computed Discount
                        // is 0.
                        marketing.Price = item.MinPrice;
                        marketing.DiscountPrice = item.MinPrice;
                    }
                    marketing.CategoryName = item.CategoryName;
                    marketing.Discount = (int)(100 - (100 * marketing.DiscountPrice / marketing.Price));
                    marketing.ImageUrl = item.Image;
                    marketings.Add(marketing);
                }
                else
                {
                    marketings.Add(curmarket);
                }
              
            }

            return marketings.ToArray();
        }

        /// <summary>
        /// Converts every SKU price, and each discount price that is set, from the product's
        /// currency to EUR, and then stamps the product as EUR. When the SKU list fails the check,
        /// nothing changes, including CurrencyCode.
        /// </summary>
        public void UpdateCurrency(AriseProduct ariseProduct)
        {
            if (ariseProduct.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseProduct.ProductSkuInfos)
                {
                    item.SkuPrice = RateHelper.Current.GetRateConverPrice(item.SkuPrice, ariseProduct.CurrencyCode, "EUR");
                    if (item.SkuDiscountPrice != null)
                    {
                        item.SkuDiscountPrice = RateHelper.Current.GetRateConverPrice(item.SkuDiscountPrice.Value, ariseProduct.CurrencyCode, "EUR");
                    }
                }
                // Set only after all SKUs are converted; a second call then converts from EUR to
                // EUR.
                ariseProduct.CurrencyCode = "EUR";
            }
        }

        /// <summary>
        /// Same conversion as the overload above but with no existing records to reuse; items that
        /// fail the IsEmptyAndGreaterThanZero check yield an empty array.
        /// </summary>
        private MarketingProductNew[] ConvterToMarketingProduct(AriseProductSimply[] items)
        {
            List<MarketingProductNew> marketings = new List<MarketingProductNew>();
            if (items.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in items)
                {
                    MarketingProductNew marketing = new MarketingProductNew();
                    marketing.ProductID = item.ProductId.Value;
                    marketing.Title = item.Subject;
                    if(item.MinDiscountPrice!=null)
                    {
                        // Each discounted product is read again through this instance's DAL, so
                        // the cost grows with the number of discounted items.
                        var pro = _productDAL.GetOneProduct(item.ProLocalId, MarkBLL.Instance.Items.ToArray());
                        if (pro.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                        {
                            // Min over the nullable SkuDiscountPrice skips SKUs without a discount
                            // price.
                            marketing.DiscountPrice = pro.ProductSkuInfos.Min(o => o.SkuDiscountPrice);
                            marketing.Price= pro.ProductSkuInfos.FirstOrDefault(o => o.SkuDiscountPrice == marketing.DiscountPrice).SkuPrice;
                        }
                    }
                    else
                    {
                        marketing.Price = item.MinPrice;
                        marketing.DiscountPrice = item.MinPrice;
                    }
                    marketing.CategoryName = item.CategoryName;
                    // Same formula as the other overload: Price 20 and DiscountPrice 15 give
                    // Discount 25, and a fractional result such as 33.3 is cut to 33.
                    marketing.Discount = (int)(100 - (100 * marketing.DiscountPrice / marketing.Price));
                    marketing.ImageUrl = item.Image;
                    marketings.Add(marketing);
                }
            }
            return marketings.ToArray();
        }

        /// <summary>
        /// A null identity falls back to the folder "0"; for example, identity "123" gives the
        /// platform image root joined with "123".
        /// </summary>
        public string GetProductImagePath(string productIdentity)
        {
            if (productIdentity == null)
            {
                productIdentity = "0";
            }
            return Path.Combine(this._imageRootPath, productIdentity);
        }



        /// <summary>
        /// Cache keyed by ShopId; it is locked while CreateInstance looks up or adds an entry.
        /// </summary>
        private static readonly Dictionary<long, ProductBLL> _instance = new Dictionary<long, ProductBLL>();

        /// <summary>
        /// Returns the shop's cached instance, or creates and caches one. Creation happens inside
        /// the lock, so two threads asking for the same shop get the same instance and start only
        /// one load.
        /// </summary>
        public static ProductBLL CreateInstance(OnlineShop currentShop)
        {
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
        /// 是否已存在该店铺的实例
        /// </summary>
        public static bool Exetit(OnlineShop shop)
        {
            
                // Reports whether CreateInstance has already cached an instance for this shop's
                // id.
                ProductBLL productBLL;
                if (!_instance.TryGetValue(shop.ShopId, out productBLL))
                {
                    return false;
                }
                return true;
           

        }

        /// <summary>
        /// Passes the keyword lookup through to the shop's category service.
        /// </summary>
        public ProductHsCodeInfo[] GetHsCodeInfos(string key_words)
        {
            return this.ProductCategoryBLL.GetHsCodeInfos(key_words);
            
        }
        /// <summary>
        /// Passes the image, title, properties and category through to the category service for its
        /// HS code forecast.
        /// </summary>
        public ProductHsCodeInfo[] HscodeForecastQuery(string image_url, string title, AriseProductProperty[] properties, long category_id)
        {
            return this.ProductCategoryBLL.HscodeForecastQuery(image_url, title, properties, category_id);
        }
        #region dataProperty

        public bool IsWaiting
        {
            get { return _isWaiting; }
            // Raises the change notification only when the value actually changes; WaitMessage
            // follows the same rule.
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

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

        public ObservableCollection<AriseProductSimply> Datas
        {
            get { return _datas; }
            // Each new collection gets its counts recomputed and its CollectionChanged handler
            // attached, so later adds and removes reach SummaryProducts_CollectionChanged.
            set
            {
                if (_datas != value)
                {
                    _datas = value;
                    OnPropertyChanged("Datas");
                    this.IninCount();
                    _datas.CollectionChanged += SummaryProducts_CollectionChanged;
                }
            }
        }
        public ObservableCollection<AriseProductCategory> UsedProductCategoryList
        {
            get { return _usedProductCategoryList; }
            set
            {
                if (_usedProductCategoryList != value)
                {
                    _usedProductCategoryList = value;
                    this.OnPropertyChanged("UsedProductCategoryList");
                }
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Runs on the background thread started by the constructor. It first loads system
        /// categories if none exist yet, updating WaitMessage, and then loads every simplified
        /// product with the current marks. Only after Datas is set does it prepare watermark,
        /// marketing module and detail-template data for the shop.
        /// </summary>
        private void InitLoadProductList()
        {
            //初始化类目
            if (!this.ProductCategoryBLL.CheckIsExistCagetory())
            {
                this.WaitMessage = "正在初始化加载系统类目，请稍后...";
                this.ProductCategoryBLL.refreshCategory();
            }
            var datas = this._productDAL.GetAllProductSimplys(MarkBLL.Instance.Items.ToArray());
            this.Datas = new ObservableCollection<AriseProductSimply>(datas);

            WatermarkTemplateDefaultBLL.EnsureInstance(CurrentShop);
            MarketingModuleBLL.CreateInstances(CurrentShop).LoadNewData();
            MarketingModuleBLL.CreateInstances(CurrentShop).LoadNewStyleDatas();
            OnlineServerDatas.EnsureInstance(this.CurrentShop).DetailsTemplateLoad();

        }

        /// <summary>
        /// 按产品分类展示的默认的分类列表
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this.IsWaiting = false;
            this.WaitMessage = String.Empty;
            if (result.HasError)
            {
                this.Datas = new ObservableCollection<AriseProductSimply>();
                UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                return;
            }
            // Products sharing a category add one id, so the category service is asked for each
            // category once.
            long[] categoryIds = Datas.Select(p => p.CategoryId).Distinct().ToArray();

            if (categoryIds.IsEmptyAndGreaterThanZero())
            {
                var usedList = this.ProductCategoryBLL.SelectCategory(categoryIds);
                this.UsedProductCategoryList = new ObservableCollection<AriseProductCategory>(usedList);
            }
            else
            {
                this.UsedProductCategoryList = new ObservableCollection<AriseProductCategory>();
            }

            // Runs after UsedProductCategoryList is assigned, because the names are looked up in
            // it; an id with no matching category leaves CategoryName null.
            foreach (var item in Datas)
            {
                if (item.CategoryId > 0)
                {
                    item.CategoryName = UsedProductCategoryList.FirstOrDefault(c => c.CategoryId == item.CategoryId)?.CategoryName;
                }
            }

            ThreadProxy.Execute(() =>
            {
                this.SelectRepeatProducts();

            }, null, null);
        }

        /// <summary>
        /// Adds the category with this id to the front of the used list if it is not already there;
        /// ids of zero or below are ignored.
        /// </summary>
        public void AddUsedProductCategoryList(long categoryId)
        {
            if (categoryId > 0)
            {

                var currentList = ProductCategoryBLL.SelectCategory(new long[] { categoryId });
                if (currentList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in currentList)
                    {
                        // The duplicate check by CategoryId keeps a category from appearing twice
                        // when it is added again after the initial load.
                        if (!UsedProductCategoryList.Contains(o => o.CategoryId == item.CategoryId))
                        {
                            UsedProductCategoryList.InsertForThread(0, item);
                        }

                    }
                }
            }

        }


        /// <summary>
        /// Recomputes counts and attaches the change handler for the current Datas, matching what
        /// the Datas setter does for a new collection.
        /// </summary>
        private void ProductBLL_LoadedProducts(object sender, EventArgs e)
        {
            if (this.Datas != null)
            {
                this.IninCount();
                this.Datas.CollectionChanged += SummaryProducts_CollectionChanged;
            }
        }

        /// <summary>
        /// Decides whether a list row is shown. It accepts an AriseProductSimply, or an
        /// AriseProduct converted to one, and anything else is rejected. The row must first pass
        /// SelectedSearchItem when one is set. With no active search every such row passes;
        /// otherwise the row must match according to _isPrecise and _isSingle.
        /// </summary>
        public bool Filter(object value)
        {
            AriseProductSimply product = value as AriseProductSimply;
            if (product == null)
            {
                AriseProduct rproduct = value as AriseProduct;
                if (rproduct != null)
                {
                    product = new AriseProductSimply();
                    product = AriseProductSimply.ProductConverSimply(rproduct);

                }
            }
            if (product != null)
            {
                if (this.SelectedSearchItem == null || this.SelectedSearchItem.Filter(product))
                {
                    if (this.HasSearch)
                    {
                        if (_isPrecise)
                        {
                            if (_isSingle == 0)
                            {


                                // Mode 0 in precise mode first matches ids against both ProLocalId
                                // and ProductId, and then compares each keyword with Subject, each
                                // SKU code, Model and CategoryName.
                                if (_searchIds != null && (_searchIds.Contains(product.ProLocalId) || (product.ProductId != null && _searchIds.Contains(product.ProductId.Value))))
                                {
                                    return true;
                                }
                                foreach (var keyWord in this._searchKeys)
                                {
                                    if (product.Subject != null)
                                    {
                                        // Precise comparison upper-cases both sides and requires
                                        // equality, so the keyword "abc" matches the Subject "ABC"
                                        // but not "ABC box".
                                        if (product.Subject?.ToUpper() == keyWord?.ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                    if (product.SkuCodes != null)
                                    {
                                        if (product.SkuCodes != null)
                                        {
                                            // The SKU codes are stored as one string separated by
                                            // ';', so "A1;B2" is split and the keyword "b2"
                                            // matches the second code exactly.
                                            foreach (var sku in product.SkuCodes.Split(new char[] { ';' }))
                                            {
                                                if (sku?.ToUpper() == keyWord?.ToUpper())
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                    if (product.Model != null)
                                    {
                                        if (product.Model?.ToUpper() == keyWord?.ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                    if (product.CategoryName != null)
                                    {
                                        if (product.CategoryName?.ToUpper() == keyWord?.ToUpper())
                                        {
                                            return true;
                                        }
                                    }

                                }
                            }
                            else if (_isSingle == 1)
                            {
                                // Mode 1 matches only the local id and mode 2 only the platform
                                // ProductId; a product without a ProductId never matches in mode
                                // 2.
                                if (_searchIds != null && _searchIds.Contains(product.ProLocalId))
                                {
                                    return true;
                                }
                            }
                            else if (_isSingle == 2)
                            {
                                if (_searchIds != null && product.ProductId != null && _searchIds.Contains(product.ProductId.Value))
                                {
                                    return true;
                                }
                            }
                            else if (_isSingle == 3)
                            {
                                // Modes 3 to 5 compare keywords with just the Subject, the split
                                // SKU codes or the CategoryName respectively.
                                foreach (var keyWord in this._searchKeys)
                                {
                                    if (product.Subject != null)
                                    {
                                        if (product.Subject?.ToUpper() == keyWord?.ToUpper())
                                        {
                                            return true;
                                        }
                                    }

                                }
                            }
                            else if (_isSingle == 4)
                            {
                                foreach (var keyWord in this._searchKeys)
                                {
                                    
                                    if (product.SkuCodes != null)
                                    {
                                        foreach (var sku in product.SkuCodes.Split(new char[] { ';' }))
                                        {
                                            if (sku?.ToUpper() == keyWord?.ToUpper())
                                            {
                                                return true;
                                            }
                                        }
                                    }

                                }
                            } 
                            else if(_isSingle==5)
                            {
                                foreach (var keyWord in this._searchKeys)
                                {
                                

                                    if (product.CategoryName != null)
                                    {
                                        if (product.CategoryName?.ToUpper() == keyWord?.ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Fuzzy mode uses ordinal case-insensitive substring search. Mode 0
                            // here checks ids, Subject, SKU codes and CategoryName, but not Model.
                            if (_isSingle == 0)
                            {
                                if (_searchIds != null && (_searchIds.Contains(product.ProLocalId) || (product.ProductId != null && _searchIds.Contains(product.ProductId.Value))))
                                {
                                    return true;
                                }
                                foreach (var keyWord in this._searchKeys)
                                {
                                    if (product.Subject != null && product.Subject.IndexOf(keyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                    // The SKU string is searched whole, so a keyword may match
                                    // across the ';' separator; with "A1;B2", the keyword "1;b"
                                    // matches.
                                    if (product.SkuCodes != null && product.SkuCodes.IndexOf(keyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                    if (product.CategoryName != null && product.CategoryName.IndexOf(keyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                            else if (_isSingle == 1)
                            {
                                if (_searchIds != null && _searchIds.Contains(product.ProLocalId))
                                {
                                    return true;
                                }
                            }
                            else if (_isSingle == 2)
                            {
                                if (_searchIds != null && product.ProductId != null && _searchIds.Contains(product.ProductId.Value))
                                {
                                    return true;
                                }
                            }
                            else if (_isSingle == 3)
                            {
                                // Keyword "box" matches the Subject "Big Box Set" here, where
                                // precise mode would need the whole Subject to equal "box".
                                foreach (var keyWord in this._searchKeys)
                                {
                                    if (product.Subject != null && product.Subject.IndexOf(keyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }

                                }
                            }
                            else if (_isSingle == 4)
                            {
                                foreach (var keyWord in this._searchKeys)
                                {
                                    if (product.SkuCodes != null && product.SkuCodes.IndexOf(keyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }

                                }
                            }
                            else if (_isSingle == 5)
                            {
                                foreach (var keyWord in this._searchKeys)
                                {
                                    if (product.CategoryName != null && product.CategoryName.IndexOf(keyWord, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        return true;
                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            // Reached when the value is not a product, fails SelectedSearchItem, or no id or
            // keyword in the active mode matched.
            return false;
        }
        #endregion
    }
}
