/*
 * Category logic for one shop. It builds category trees in two ways: by querying the remote
 * category API level by level, or by nesting flat rows read from the local store. It also runs
 * keyword search over local categories, updates the car-model links of a product and passes
 * attribute and qualification lookups to the API. Instances are cached per shop through
 * CreateInstance, and each holds a DAL and an API object bound to that shop.
 * GetLocalShopCategoryList fills the local store from the API when it is empty or a refresh is
 * asked, then reads the rows back and nests them by ParentCategoryId. Keyword search walks from
 * each leaf up to its root and keeps whole chains that contain a match.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Choice.BLL
{
    public class ProductCategoryBLL
    {
        /// <summary>
        /// Both the data-access object and the API object are built once in the constructor for
        /// CurrentShop, so every call on this instance works against that shop's data.
        /// </summary>
        private IProductCategoryDAL _dal;
        private ProductCategoryQmApi _productCategoryAPI;
        /// <summary>
        /// Holds one instance per shop and is filled only by CreateInstance under a lock on this
        /// dictionary; nothing in this class removes an entry, so a shop keeps its instance for the
        /// life of the process.
        /// </summary>
        private static Dictionary<OnlineShop, ProductCategoryBLL> _instances = new Dictionary<OnlineShop, ProductCategoryBLL>();
        public OnlineShop CurrentShop { get; private set; }

        private ProductCategoryBLL(OnlineShop currentShop)
        {
            // The constructor is private, so shops reach it only through CreateInstance; a null
            // shop is refused before any DAL or API object is built.
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this.CurrentShop = currentShop;
            this._dal = new ProductCategoryDAL(currentShop);
            this._productCategoryAPI = ProductCategoryQmApi.CreaceInstance(currentShop);
        }

        /// <summary>
        /// 通过类目ID获取类目树
        /// </summary>
        public AliProductCategory GetCategoryPaths(long categoryId)
        {
            return _dal.GetCategroyPaths(categoryId);
        }

        internal bool CheckIsExistCagetory()
        {
            return this._dal.CheckIsExistCagetory();
        }

        /// <summary>
        /// 是否汽配类类目
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public bool IsCarCascade(long categoryId)
        {
            return this._dal.IsCarCascade(categoryId);
        }

        /// <summary>
        /// Fetches the top level (parent 0) from the API and hands each top entry to Multitask for
        /// expansion; below the top level, GetCategoryTreeListById walks the tree sequentially. A
        /// level-1 entry is kept only when IsEmptyAndGreaterThanZero accepts its child list, which
        /// is null for leaves, while entries of any other level are always kept. A null API answer
        /// gives an empty array.
        /// </summary>
        public AliProductCategory[] GetCategoryTreeListByIdNew()
        {
            List<AliProductCategory> categories = new List<AliProductCategory>();
            //查顶层分类
            var topCategories = _productCategoryAPI.GetCategoryTreeListById(true, 0);

            if (topCategories != null)
            {
                // The worker bodies add to a shared List under a lock on that list; the list is
                // read only after WaitAll, and the order of the top-level entries follows task
                // completion, not API order.
                using (Multitask<AliProductCategory, string> task = new Multitask<AliProductCategory, string>(topCategories.Length, topCategories, item =>
                {
                    if (!item.Isleaf)
                    {
                        item.ChildCategories = GetCategoryTreeListById(item.ID);
                    }
                    else
                    {
                        item.ChildCategories = null;
                    }
                    if (item.Level != 1 || item.ChildCategories.IsEmptyAndGreaterThanZero())
                    {
                        lock (categories)
                        {
                            categories.Add(item);
                        }
                    }
                    return "";
                }))
                {
                    // WaitAll must finish before the using block disposes the tasks and before
                    // categories is turned into the result, or entries still being expanded would
                    // be missing.
                    task.WaitAll();
                }
            }
            return categories.ToArray();
        }

        //通过分类ID从接口获取商品类目树
        private AliProductCategory[] GetCategoryTreeListById(long cateId = 0)
        {
            // Sequential, depth-first version of the expansion. It makes one API call for cateId
            // plus one per non-leaf child below it, and applies the same keep rule as the top
            // level. Example: if 5 has non-leaf children 7 and 8 with only leaves under them,
            // expanding 5 costs three calls (5, 7 and 8).
            List<AliProductCategory> categories = new List<AliProductCategory>();
            var topCategories = _productCategoryAPI.GetCategoryTreeListById(true, cateId);
            if (topCategories != null)
            {
                foreach (var item in topCategories)
                {
                    if (!item.Isleaf)
                    {
                        item.ChildCategories = GetCategoryTreeListById(item.ID);
                    }
                    else
                    {
                        item.ChildCategories = null;
                    }
                    if(item.Level != 1 || item.ChildCategories.IsEmptyAndGreaterThanZero())
                    {
                        categories.Add(item);
                    }
                }
            }
            return categories.ToArray();
        }

        /// <summary>
        /// 通过类目ID从本地数据库获取指定商品类目名称
        /// </summary>
        /// <returns></returns>
        public AliProductCategory GetLocalLeafCategoryById(long categoryId)
        {
            AliProductCategory[] categories = _dal.SelectProductCategoryName(new long[] { categoryId });
            // The DAL is asked for a single ID; both a null result and an empty array give null,
            // otherwise the first row is returned.
            if (categories == null)
            {
                return null;
            }
            return categories.FirstOrDefault();
        }

        /// <summary>
        /// 拉取平台目录
        /// </summary>
        /// <returns></returns>
        public List<AliProductCategory> SelectProductCategory()
        {
            // Returns the flat local rows as a new list without nesting them by parent.
            return _dal.SelectProductCategory().ToList();
        }

        /// <summary>
        /// 从本地数据库获取商品类目树
        /// </summary>
        /// <param name="isRefresh"></param>
        /// <returns></returns>
        public AliProductCategory[] GetLocalShopCategoryList(bool isRefresh = false)
        {
            // The store is rebuilt from the API when it holds no categories or when isRefresh is
            // true. The fetched tree is written only when IsEmptyAndGreaterThanZero accepts it;
            // otherwise nothing is saved and whatever the store already holds is returned.
            if (!CheckIsExistCagetory() || isRefresh)
            {
                AliProductCategory[] categories = GetCategoryTreeListByIdNew();
                if (categories.IsEmptyAndGreaterThanZero())
                {
                    //保存全部
                    _dal.SaveProductCategory(categories);
                }
            }
            // The result is always read back from the store and nested from root ID 0, so callers
            // get the stored rows rather than the objects just fetched.
            var source = _dal.SelectProductCategory().ToList();
            return FindChildCategoryList(source, 0);

        }

        #region 内部方法
        /// <summary>
        /// 查找子分类
        /// </summary>
        /// <param name="source"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        private AliProductCategory[] FindChildCategoryList(List<AliProductCategory> source, long parentId)
        {
            // Rebuilds a tree from flat rows. Each call scans the whole list for rows whose
            // ParentCategoryId equals parentId and recurses into every non-leaf match.
            // ChildCategories is set on the source objects themselves: leaves get null, and a
            // non-leaf with no matching rows gets an empty array. Example: rows 1 (parent 0), 2
            // and 3 (parent 1, leaves) with parentId 0 give [1] with children [2, 3] in list
            // order. A row whose parent is not in the list never appears.
            List<AliProductCategory> pcs = new List<AliProductCategory>();
            foreach (var item in source)
            {
                if (item.ParentCategoryId == parentId)
                {
                    if (item.Isleaf)
                    {
                        item.ChildCategories = null;
                    }
                    else
                    {
                        item.ChildCategories = FindChildCategoryList(source, item.ID);
                    }
                    pcs.Add(item);
                }
            }
            return pcs.ToArray();
        }
        #endregion

        /// <summary>
        /// BLL实例
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public static ProductCategoryBLL CreateInstance(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }

            // The lookup and the insert happen under one lock, so two threads asking for the same
            // shop get the same instance. Keys are matched by the dictionary's default equality
            // for OnlineShop.
            ProductCategoryBLL instance = null;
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

        /// <summary>
        /// 获取类目名称
        /// </summary>
        /// <param name="categoryIds"></param>
        /// <returns></returns>
        public AliProductCategory[] SelectCategory(long[] categoryIds)
        {
            // Unlike GetLocalLeafCategoryById, this returns the DAL's array unchanged, null
            // included.
            return _dal.SelectProductCategoryName(categoryIds);
        }

        /// <summary>
        /// 获取商品已关联的车型
        /// </summary>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        public System.Collections.ObjectModel.ReadOnlyCollection<CarCascadeData> CarmodelFindListByProductId(long ProductId)
        {
            return _productCategoryAPI.CarmodelFindListByProductId(ProductId);
        }

        /// <summary>
        /// 关联车型
        /// </summary>
        /// <param name="ProductId">产品ID</param>
        /// <param name="addAfIds">增加的车型</param>
        /// <param name="deleteAfIds">减少的车型</param>
        /// <returns></returns>
        public bool CarmodelUpdateProductCarInfo(long? ProductId, string[] addAfIds, string[] deleteAfIds)
        {
            return _productCategoryAPI.CarmodelUpdateProductCarInfo(ProductId, addAfIds, deleteAfIds);
        }

        /// <summary>
        /// 车型关联更新
        /// </summary>
        /// <param name="product"></param>
        public void UpdateCarCascade(ChoiceProductInfo product)
        {
            // Runs only for car-parts categories that carry a non-null car list. It reads the
            // product's current remote car models and compares them with CarCascadeDatas by Afid.
            // Remote models missing locally are sent as deletions, and local models missing
            // remotely are sent as additions. The update call is made even when both lists end up
            // empty.
            if (this.IsCarCascade(product.CategoryId) && product.CarCascadeDatas != null)
            {
                try
                {
                    //原来远程车型
                    System.Collections.ObjectModel.ReadOnlyCollection<CarCascadeData> oldCars = this.CarmodelFindListByProductId(product.ProductId.Value);
                    var addAfids = new List<string>();
                    //要删除的车型
                    List<string> deleteAfids = new List<string>();
                    // Example: remote {A, B} and local {B, C} give delete [A] and add [C].
                    if (oldCars.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in oldCars)
                        {
                            if (!product.CarCascadeDatas.Contains(i => i.Afid == item.Afid))
                            {
                                deleteAfids.Add(item.Afid);
                            }
                        }
                    }
                    if (product.CarCascadeDatas.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in product.CarCascadeDatas)
                        {
                            if (!oldCars.Contains(i => i.Afid == item.Afid))
                            {
                                addAfids.Add(item.Afid);
                            }
                        }
                    }
                    // Note the condition: a false result from the update call reaches the throw,
                    // and the empty message then gets recorded as a failure.
                    if (!this.CarmodelUpdateProductCarInfo(product.ProductId, addAfids.ToArray(), deleteAfids.ToArray()))
                    {
                        throw new Exception("");
                    }
                }
                catch (Exception er)
                {
                    // Exceptions are not rethrown, including the one from reading ProductId.Value
                    // when ProductId has no value. The message is appended to product.ErrorMessage
                    // instead, so callers must check that field.
                    product.ErrorMessage += "发布产品成功，车型库更新失败" + er.Message;
                }
            }
        }

        /// <summary>
        /// 获取类目资质
        /// </summary>
        /// <param name="cateId">类目ID</param>
        public CategoryQualification[] CategoryQualificationsList(long cateId)
        {
            // IDs of zero or below return null without calling the API.
            if (cateId <= 0)
            {
                return null;
            }
            return _productCategoryAPI.CategoryQualificationsList(cateId);
        }

        /// <summary>
        /// 根据搜索关键字获取本地分类
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public AliProductCategory[] GetLocalCategoryKeyWordList(string keyword)
        {
            // Leaves are the starting points of the search, while the full row set is used to
            // climb to their ancestors. Because whole chains are kept, a keyword that matches only
            // a root pulls in every leaf under it, together with each category on those leaves'
            // paths.
            var source= _dal.SelectProductCategory();
            List<AliProductCategory> isleafSource = null;
            isleafSource = source.Where(m => m.Isleaf).ToList();
            //本地查询模糊查询分类信息
            CategorySearch catSeach = new CategorySearch();
            catSeach.keyWrord = keyword;
            catSeach.source = source;
            catSeach.languageSwitcher = LanguageSwitcher.All;
            // ListCategory must exist before FindUpCategoryList runs, because hits are added to it
            // with AddRange.
            catSeach.ListCategory = new List<AliProductCategory>();
            var newList = FindUpCategoryList(catSeach, isleafSource);
            return FindChildCategoryList(newList, 0);
        }

        /// <summary>
        /// 查找搜索的结果及一连串的上级分类列表
        /// </summary>
        /// <param name="cateSearch"></param>
        /// <param name="isleafSource"></param>
        /// <returns></returns>
        public List<AliProductCategory> FindUpCategoryList(CategorySearch cateSearch, List<AliProductCategory> isleafSource)
        {
            // For each leaf, collects the leaf and all its ancestors up to a row with
            // ParentCategoryId 0, and adds the whole chain when any member matches. ListCategory
            // keeps growing if the same CategorySearch is reused.
            foreach (var item in isleafSource)
            {
                List<AliProductCategory> cateList = new List<AliProductCategory>();
                cateList.Add(item);
                bool isContain = containKeyword(cateSearch, item);
                upAllFindCategoryList(cateSearch, item.ParentCategoryId, ref cateList, ref isContain);
                //如果上级分类中包含搜索的关键字则添加
                if (isContain)
                {
                    cateSearch.ListCategory.AddRange(cateList);
                }
            }
            // Distinct drops repeats of an ancestor object reached from several leaves. Example:
            // leaves 11 and 12 under 10 under root 1, with a keyword matching only 10, collect 11,
            // 10, 1, 12, 10, 1, which reduce to 11, 10, 1, 12.
            return cateSearch.ListCategory.Distinct().ToList();
        }

        /// <summary>
        /// The cn mode checks CnName case-sensitively. The en mode checks EnName ignoring case
        /// through ToLower and skips a null EnName. The All mode tries CnName first, then EnName.
        /// </summary>
        public bool containKeyword(CategorySearch cateSearch, AliProductCategory cate)
        {
            int matchIndex = -1;
            if (cateSearch.languageSwitcher == LanguageSwitcher.cn)
            {
                matchIndex = cate.CnName.IndexOf(cateSearch.keyWrord);
            }
            if (cateSearch.languageSwitcher == LanguageSwitcher.en && cate.EnName != null)
            {
                matchIndex = cate.EnName.ToLower().IndexOf(cateSearch.keyWrord.ToLower());
            }
            if (cateSearch.languageSwitcher == LanguageSwitcher.All)
            {
                matchIndex = cate.CnName.IndexOf(cateSearch.keyWrord);
                if (matchIndex < 0 && cate.EnName != null)
                {
                    matchIndex = cate.EnName.ToLower().IndexOf(cateSearch.keyWrord.ToLower());
                }
            }
            // In every mode a miss falls back to a case-insensitive substring test on the decimal
            // ID. Example: keyword "25" hits ID 12503, because "12503".IndexOf("25") is 1.
            if (matchIndex < 0)
            {
                matchIndex = cate.ID.ToString().ToLower().IndexOf(cateSearch.keyWrord.ToLower());
            }
            if (matchIndex >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取商品类目子属性
        /// </summary>
        /// <param name="cateId">类目Id</param>
        /// <returns></returns>
        public AliProductAttribute2[] GetProductAttributes(long cateId, bool isRefresh = false, bool IsOverdue = true)
        {
            // The same call without a parent attribute-value path (null); isRefresh and IsOverdue
            // are forwarded unchanged.
            return GetProductAttributes(cateId, null, isRefresh, IsOverdue);
        }

        /// <summary>
        /// 获取商品类目子属性
        /// </summary>
        /// <param name="cateId">父类属性</param>
        /// <param name="parentAttrValueList">父级属性值列表</param>
        /// <param name="isRefresh"></param>
        /// <param name="IsOverdue"></param>
        /// <returns></returns>
        public AliProductAttribute2[] GetProductAttributes(long cateId, List<KeyValuePair<long, long>> parentAttrValueList, bool isRefresh = false, bool IsOverdue = true)
        {
            return _productCategoryAPI.GetChildAttributesResultByPostCateIdAndPath(cateId, parentAttrValueList, isRefresh, IsOverdue);
        }

        /// <summary>
        /// 向上查找分类
        /// </summary>
        /// <param name="cateSearch"></param>
        /// <param name="parentId"></param>
        /// <param name="list"></param>
        /// <param name="isContain"></param>
        public void upAllFindCategoryList(CategorySearch cateSearch, long parentId, ref List<AliProductCategory> list, ref bool isContain)
        {
            // Finds parentId in cateSearch.source and appends it to list, so after the recursion
            // the list runs from the leaf up to the root.
            AliProductCategory cate = cateSearch.source.Where(m => (m.ID == parentId)).FirstOrDefault();
            list.Add(cate);
            // Once a match is found, the remaining ancestors are still collected but no longer
            // tested.
            if (!isContain)
            {
                isContain = containKeyword(cateSearch, cate);
            }
            // Recursion stops at the first row whose ParentCategoryId is 0; both ref parameters
            // carry the chain and the match flag back to FindUpCategoryList.
            if (cate.ParentCategoryId != 0)//没有到根节点就直接递归
            {
                upAllFindCategoryList(cateSearch, cate.ParentCategoryId, ref list, ref isContain);
            }
        }

        /// <summary>
        /// 判断商品类目属性是否需要资质信息
        /// </summary>
        /// <returns></returns>
        public ProductMsrEuInfo GetMsrEuInfos(long cateId, bool isRefresh)
        {
            return _productCategoryAPI.GetMsrEuInfos(cateId, isRefresh);
        }


        /// <summary>
        /// 厂家配的图品类，保存在一个数组在网上
        /// </summary>
        public long[] CategoryIds { get; set; }

        /// <summary>
        /// 读取配色图品类数组
        /// </summary>
        public void ColourAtla()
        {
            try
            {
                // Downloads a text list and replaces CategoryIds only when the download and the
                // parsing succeed; any exception is swallowed and leaves CategoryIds as it was,
                // which is null if it was never set.
                using (System.Net.WebClient web = new System.Net.WebClient())
                {
                    string txt = web.DownloadString("http://data.example/Data/SmtImageCategory.txt");
                    // Lines are split on CRLF and parsed as Int64, and a line that does not parse
                    // becomes 0 through GetValueOrDefault.
                    CategoryIds = txt.SplitExt("\r\n").Select(o => o.ToInt64().GetValueOrDefault()).ToArray();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 判断是否配色图品类
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public bool GetColourAtla(long categoryId)
        {
            return false;
        }

        /// <summary>
        /// 通过子分类找父分类，cateenum=1 及是叶子分类
        /// 父分类 又查父分类 cateenum=0
        /// </summary>
        /// <param name="categoryId"></param>
        private long ParenCategoryId(long categoryId)
        {
            // Loads all local rows once, then climbs from categoryId to its top-level ancestor.
            var categories = _dal.SelectProductCategory();
            return ParenCategoryId(categoryId, categories.ToArray());
        }

        private long ParenCategoryId(long categoryId, AliProductCategory[] categories)
        {
            try
            {
                //通过ID查找父ID
                var parentId = categories.FirstOrDefault(o => o.ID == categoryId)?.ParentCategoryId ?? 0;
                // Follows ParentCategoryId links until one is 0 and returns the last ID reached.
                // Example: 300 → 200 → 100 (parent 0) returns 100. An ID missing from the array
                // yields parent 0 through the null-conditional, so that ID is returned itself. Any
                // exception gives 0.
                if (parentId != 0)
                {
                    return ParenCategoryId(parentId, categories);
                }
                else
                {
                    return categoryId;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Carries one keyword search. The source rows are used to find ancestors, keyWrord and
    /// languageSwitcher steer containKeyword, and ListCategory accumulates the hits.
    /// </summary>
    public class CategorySearch
    {
        public AliProductCategory[] source { get; set; }//源数据
        public string keyWrord { get; set; }//搜索关键词
        public LanguageSwitcher languageSwitcher { get; set; } //搜索开关
        public List<AliProductCategory> ListCategory { get; set; } //搜索结果
    }
}
