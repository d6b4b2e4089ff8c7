/*
 * Gives per-shop access to categories, attributes, brands and attribute mappings, choosing between
 * the local DAL, ProductAPI and ProductCnscApi by whether the shop is ShopeeGlobal. The
 * constructor is private, so instances come from CreateInstance, which caches one per OnlineShop.
 * ShopeeGlobal shops read local categories under the fixed "Global" key; other shops use
 * CountriesCode, which starts as the shop site and is refilled from the login API's shop info when
 * it is blank or "None". Flat category lists become trees by matching ParentId, with 0 as the
 * root. Keyword search climbs from each leaf to the root and keeps the whole chain if any link
 * matches. Delivery-day limits fetched with brands are exposed through change-notifying
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.API;
using JSON.GTA.Entity;
using System.ComponentModel;
using System.Windows.Controls;

namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// 产品类目业务逻辑
    /// </summary>
    public class ProductCategoryBLL : INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Local category store for this shop, created once in the constructor.
        /// </summary>
        private readonly IProductCategoryDAL _dal;

        /// <summary>
        /// Store for third-party-to-Shopee attribute value mappings, used by the Mapping region.
        /// </summary>
        private readonly IProductMapping _mapping;
        /// <summary>
        /// Used only to read shop info when CountriesCode must be filled in.
        /// </summary>
        private readonly LoginAPIV2 _loginAPI;

        /// <summary>
        /// Backing fields for the notifying properties that GetDtsLimi fills.
        /// </summary>
        private string _dtsHintMessage;
        private int _minDay;
        private int _maxDay;
        private int _nonPreDay;

        /// <summary>
        /// Site key that replaces CountriesCode for every ShopeeGlobal local lookup.
        /// </summary>
        private const string Global = "Global";
        #endregion

        #region Properties

        /// <summary>
        /// 当前绑定的店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 站点code
        /// </summary>
        public string CountriesCode { get; set; }


        /// <summary>
        /// 获取类目真实路径
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="countryCode"></param>
        /// <returns></returns>
        public ProductCategory GetCategoryPaths(long categoryId,string countryCode)
        {
            // Non-global shops use the countryCode argument here, not CountriesCode.
            if (ShopeeStoreType == JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                return _dal.GetCategroyPaths(categoryId, Global);
            }
            return _dal.GetCategroyPaths(categoryId, countryCode);
        }

        /// <summary>
        /// Copied from the shop at construction and never changed afterwards; each method branches
        /// on it.
        /// </summary>
        public JSON.GTA.API.Contract.StoreType ShopeeStoreType { get; private set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="currentShop"></param>
        private ProductCategoryBLL(OnlineShop currentShop)
        {
            // The constructor creates the DAL, the mapping store and the login API once, so the
            // shop must be known before anything else runs.
            if (currentShop == null)
                throw new ArgumentNullException("currentShop");
            ShopeeStoreType = currentShop.StoreType;
            this.CurrentShop = currentShop;
            // The site's string form, which GetCategoryList and GetChildrenPostCategoryById
            // re-check for blank or "None".
            this.CountriesCode = this.CurrentShop.ShopSite.ToString();
            this._loginAPI = new LoginAPIV2();
            this._dal = DALFactory.EnsureInstance.CreatePorductCategory(this.CurrentShop);
            this._mapping = DALFactory.EnsureInstance.CreatePorducttMapping(this.CurrentShop);
        }

        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 根据类目 Id 获取属性
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProductAttr[] GetAttrs(long categoryId, bool isRefresh = false)
        {
            // The non-global branch also passes the fixed language "zh-hans" and a true flag.
            // isRefresh is forwarded in both branches.
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                return ProductAPI.Current.GetAttributes(this.CurrentShop, categoryId,"zh-hans", isRefresh, true);
            }
            else
            {
                return ProductCnscApi.Current.GetAttributes(this.CurrentShop, categoryId, isRefresh).ToArray();
            }
        }

        /// <summary>
        /// 获取是否支持尺码表
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public bool SupportSizeChart(long categoryId)
        {
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                return ProductAPI.Current.SupportSizeChart(this.CurrentShop, categoryId);
            }
            else
            {
                return ProductCnscApi.Current.SupportSizeChart(this.CurrentShop, categoryId);
            }
        }

        /// <summary>
        /// 获取品牌码表
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public List<ProductBrandModel> GetBrandList(long categoryId, bool isRefresh = false)
        {
            // As a side effect, fetching brands first refreshes MinDay, MaxDay, NonPreDay and
            // DtsHintMessage for the category.
            GetDtsLimi(categoryId);

            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                // This branch passes false where the global branch passes isRefresh.
                return ProductAPI.Current.GetBrandList(this.CurrentShop, categoryId,false);
            }
            else
            {
                return ProductCnscApi.Current.GetBrandList(this.CurrentShop, categoryId, isRefresh);
            }
        }


        /// <summary>
        /// This setter and the three day setters below raise PropertyChanged only when the value
        /// actually changes, so assigning the same value again notifies nobody.
        /// </summary>
        public string DtsHintMessage
        {
            get { return this._dtsHintMessage; }
            set 
            {
                if (this._dtsHintMessage != value)
                { 
                    this._dtsHintMessage = value;
                    this.OnPropertyChanged("DtsHintMessage");
                }
            }
        }

        public int MinDay
        {
            get { return this._minDay; }
            set
            {
                if (this._minDay != value)
                {
                    this._minDay = value;
                    this.OnPropertyChanged("MinDay");
                }
            }
        }
        public int MaxDay
        {
            get { return this._maxDay; }
            set
            {
                if (this._maxDay != value)
                {
                    this._maxDay = value;
                    this.OnPropertyChanged("MaxDay");
                }
            }
        }

        public int NonPreDay
        {
            get { return this._nonPreDay; }
            set
            {
                if (this._nonPreDay != value)
                {
                    this._nonPreDay = value;
                    this.OnPropertyChanged("NonPreDay");
                }
            }
        }

        /// <summary>
        /// Runs only for non-global shops. For ShopeeGlobal the properties keep their earlier
        /// values. Example: NonPreDay 2, Min 7 and Max 30 give the hint "(不预购为2,预购为7-30天)".
        /// </summary>
        public void GetDtsLimi(long categoryId)
        {
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                var dtsMode = ProductAPI.Current.GetDtsLimit(this.CurrentShop,categoryId);
                this.MinDay = dtsMode.DtsLimit.Min;
                this.MaxDay = dtsMode.DtsLimit.Max;
                this.NonPreDay = dtsMode.NonPreDay;
                this.DtsHintMessage = string.Format("(不预购为{0},预购为{1}-{2}天)", dtsMode.NonPreDay, dtsMode.DtsLimit.Min, dtsMode.DtsLimit.Max);
            }       
        }

        /// <summary>
        /// 获取平台产品类目
        /// </summary>
        /// <returns></returns>
        public ProductCategory[] GetLocalCategoryList()
        {
            // Loads the whole flat list for the site, then builds the tree from the root id 0.
            var source = GetCategoryList();
            // 顶级类目Id为0
            return FindChildCategoryList(source, 0);
        }
        /// <summary>
        /// 获取指定类目的子类目
        /// </summary>
        /// <param name="source"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public ProductCategory[] FindChildCategoryList(List<ProductCategory> source, long parentId)
        {
            // Each call scans the whole source and recurses into matching items with HasChildren.
            // It overwrites ChildCategorys on the items themselves, so source objects are changed.
            // Example: A(id 1, parent 0, has children) and B(id 2, parent 1) yield [A with
            // children [B]].
            var result = new List<ProductCategory>();
            foreach (var item in source)
            {
                if (item.ParentId == parentId)
                {
                    // Leaves get null instead of an empty array.
                    if (!item.HasChildren)
                    {
                        item.ChildCategorys = null;
                    }
                    else
                    {
                        item.ChildCategorys = FindChildCategoryList(source, item.CategoryId);
                    }

                    result.Add(item);
                }
            }
            return result.ToArray();
        }


        /// <summary>
        /// 检查是否存在类目
        /// </summary>
        /// <returns></returns>
        public bool CheckIsExistCagetory()
        {
            // Uses the same site-key rule as the other local lookups.
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                return _dal.CheckIsExistCategorys(CountriesCode);
            }
            else
            {
                return _dal.CheckIsExistCategorys(Global);
            }
        }

        /// <summary>
        /// 获取所有类目
        /// </summary>
        /// <returns>CategoryModel 数组</returns>
        public List<ProductCategory> GetCategoryList()
        {
            ProductCategory[] categoryList;
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                // Fills CountriesCode lazily and stores it, so later calls reuse the fetched code.
                // If the shop info is null, the code stays null and the check below throws.
                if (string.IsNullOrWhiteSpace(CountriesCode) || CountriesCode == "None")
                {
                    string countryCode = GetShopInfo()?.CountryCode;
                    CountriesCode = countryCode;
                }

                if (string.IsNullOrWhiteSpace(CountriesCode))
                {
                    throw new ArgumentNullException("店铺站点国家获取失败，请重试！");
                }

                categoryList = this._dal.SelectProductCategory(CountriesCode);


            }
            else
            {
                categoryList = this._dal.SelectProductCategory(Global);             
            }

            // The DAL's array is copied into a new list for the caller.
            return categoryList.ToList();
        }


        /// <summary>
        /// 保存类目
        /// </summary>
        /// <param name="categoryList"></param>
        public void SaveCategoryList(ProductCategory[] categoryList)
        {
            // Passed straight to the DAL. No site key is applied here.
            this._dal.SaveProductCategory(categoryList);
        }


        /// <summary>
        /// params lets callers pass zero, one or several ids in one call.
        /// </summary>
        public ProductCategory[] SelectCategory(params long[] categoryid)
        {
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                return _dal.SelectProductCategoryName(CountriesCode, categoryid);
            }
            return _dal.SelectProductCategoryName(Global, categoryid);
        }



        /// <summary>
        /// 获取站点
        /// </summary>
        public ShopeeShopInfoV2 GetShopInfo()
        {
            return this._loginAPI.GetShopInfo(this.CurrentShop);
        }



        /// <summary>
        /// 获取 发品时的 子类目
        /// </summary>
        /// <returns></returns>
        public ProductCategory[] GetChildrenPostCategoryById()
        {
            // Unlike GetCategoryList, this reads categories from the remote API instead of the
            // local DAL.
            List<ProductCategory> childrenCategory = null;
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                // As in GetCategoryList, the literal "None" also counts as unset here.
                if (string.IsNullOrWhiteSpace(this.CountriesCode) || this.CountriesCode == "None")
                {
                    string countryCode = GetShopInfo()?.CountryCode;
                    CountriesCode = countryCode;
                }
                if (string.IsNullOrWhiteSpace(this.CountriesCode))
                {
                    throw new ArgumentNullException("店铺站点国家获取失败，请重试！");
                }
                childrenCategory = ProductAPI.Current.GetCategoriesCountry(this.CurrentShop,CountriesCode);
            }
            else
            {
                childrenCategory = ProductCnscApi.Current.GetCategorys(this.CurrentShop);
            }
      
            return childrenCategory.ToArray();
        }

        /// <summary>
        /// 关键词查找平台产品类目
        /// </summary>
        /// <returns></returns>
        public ProductCategory[] GetLocalCategoryKeyWordList(string keyword)
        {

            List<ProductCategory> source;
            if (ShopeeStoreType != JSON.GTA.API.Contract.StoreType.ShopeeGlobal)
            {
                // Unlike GetCategoryList, this has no fallback when CountriesCode is blank.
                source = _dal.SelectProductCategory(CountriesCode).ToList();
            }
            else
            {
                source = _dal.SelectProductCategory(Global).ToList();
            }


            List<ProductCategory> isleaf = null;
            // Leaf categories are the starting points for the upward keyword search.
            isleaf = source.Where(m => m.HasChildren == false).ToList();
            // 顶级类目Id为0
            
            CategorySearch categorySearch = new CategorySearch();
            // The keyword, the full list to climb through and an empty result list are carried
            // together into FindUpCategoryList.
            categorySearch.keyWrord = keyword;
            categorySearch.source = source;
            categorySearch.ListCategory = new List<ProductCategory>();
            
            // The matching chains, now including their ancestors, are rebuilt into a tree from
            // root 0.
            return FindChildCategoryList(FindUpCategoryList(categorySearch, isleaf), 0);
        }
        /// <summary>
        /// For each leaf, the list starts with the leaf and upAllFindCategoryList appends its
        /// ancestors. If any link matches, the whole chain is added. Example: leaf "Case" under
        /// "Accessories" under "Mobile" with keyword "Mobile" adds all three. Distinct then drops
        /// ancestors shared by several matching leaves. Results accumulate in
        /// cateSearch.ListCategory, so each search needs a fresh CategorySearch.
        /// </summary>
        public List<ProductCategory> FindUpCategoryList(CategorySearch cateSearch, List<ProductCategory> isleafSource)
        {
            foreach (var item in isleafSource)
            {
                List<ProductCategory> list = new List<ProductCategory>();
                list.Add(item);
                bool isContain = containKeyword(cateSearch, item);
                if (item.ParentId != 0)
                {
                    upAllFindCategoryList(cateSearch, item.ParentId, ref list, ref isContain);
                }
                if (isContain)
                {
                    cateSearch.ListCategory.AddRange(list);
                }
              
            }
           
            return cateSearch.ListCategory.Distinct().ToList();
        }


        /// <summary>
        /// Returns false for a null category. Otherwise it does a case-sensitive substring test on
        /// both the name and the Chinese name.
        /// </summary>
        private bool containKeyword(CategorySearch cateSearch, ProductCategory cate)
        {
            if (cate == null) { return false; }
            return cate.CatetoryName.Contains(cateSearch.keyWrord) ||
                        (cate.CatetoryCnName.Contains(cateSearch.keyWrord));
        }

        /// <summary>
        /// Finds the parent by CategoryId in the full source and appends it. Once isContain is
        /// true, later ancestors are not tested, but the climb still continues until ParentId is 0,
        /// so the chain is always complete.
        /// </summary>
        public void upAllFindCategoryList(CategorySearch cateSearch,long parentId, ref List<ProductCategory> list, ref bool isContain)
        {
            var cate = cateSearch.source.Where(m => m.CategoryId == parentId).FirstOrDefault();            
            list.Add(cate);
            if (!isContain)
            {
                isContain = containKeyword(cateSearch, cate);
            }
            if (cate.ParentId != 0)
            {
                upAllFindCategoryList(cateSearch, cate.ParentId, ref list, ref isContain);
            }
        }
        #endregion


        #region 单例

        /// <summary>
        /// Keyed by OnlineShop, so reuse depends on how OnlineShop compares. Lookup and insert
        /// share one lock, so concurrent calls for the same shop get a single instance.
        /// </summary>
        private static Dictionary<OnlineShop, ProductCategoryBLL> _instances = new Dictionary<OnlineShop, ProductCategoryBLL>();

        public static ProductCategoryBLL CreateInstance(OnlineShop currentShop)
        {
            if (currentShop == null)
                throw new ArgumentNullException("currentShop");

            ProductCategoryBLL instance;

            lock (_instances)
            {
                if (!_instances.TryGetValue(currentShop, out instance))
                {
                    instance = new ProductCategoryBLL(currentShop);

                    _instances[currentShop] = instance;
                }
            }

            return instance;
        }
        #endregion

        #region Mapping

        /// <summary>
        /// 将第三方的属性值转换为Shopee中的对应的值
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public ShopeeProductMapping SelectMapping(long categoryId, string key, string value)
        {
            // A blank key or value returns null without querying the store.
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            // Uses CountriesCode even for ShopeeGlobal shops, unlike the category lookups.
            return _mapping.SelectShopeeProductMapping(categoryId, key, value, CountriesCode);
        }

        public void SaveProductMapping(List<ShopeeProductMapping> listShopeeProductMapping)
        {
            // Each item goes through the single-item save and its checks.
            foreach (var item in listShopeeProductMapping)
            {
                SaveShopeeProductsMapping(item);  
            }
        }

        public void SaveShopeeProductsMapping(ShopeeProductMapping mapping)
        {
            // Null mappings, and mappings missing a source attribute name or value, are skipped
            // without error.
            if (mapping != null && !string.IsNullOrWhiteSpace(mapping.SourceAttrName) && !string.IsNullOrWhiteSpace(mapping.SourceAttrValue))
            {
                _mapping.SaveShopeeProductsMapping(mapping);
            }
        }

        /// <summary>
        /// 将Shopee映射值转换为第三方的属性值
        /// </summary>
        /// <param name="productCategoryId"></param>
        /// <param name="sourceAttrName"></param>
        /// <param name="countrySite"></param>
        /// <returns></returns>
        public List<string> GethopeeProductMapping(long productCategoryId, string sourceAttrName,string countrySite)
        {
            return _mapping.GethopeeProductMapping(productCategoryId, sourceAttrName, countrySite);
        }
        #endregion
    }

    /// <summary>
    /// Carries the keyword, the full category list and the accumulated matches between
    /// FindUpCategoryList and its helpers.
    /// </summary>
    public class CategorySearch
    {
        public List<ProductCategory> source { get; set; }
        public string keyWrord { get; set; }
        public List<ProductCategory> ListCategory { get; set; }
    }
}
