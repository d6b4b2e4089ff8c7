/*
 * Serves category data for one online shop, with one cached instance per shop handed out by
 * CreateInstance. Categories are read from a per-shop local store. When that store is empty, they
 * are fetched from the platform API, saved locally and returned. Flat lists become trees by
 * nesting each item under the item whose CategoryId equals its ParentId, starting from parent 0.
 * The keyword search keeps each leaf whose own name or any ancestor's name contains the keyword,
 * together with its full ancestor chain, so the tree can be rebuilt from the roots. Attribute
 * mapping calls are passed to a per-shop ProductMapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.BLL
{
    /// <summary>
    /// 类目相关操作类
    /// </summary>
    public class ProductCategoryBLL
    {
        /// <summary>
        /// Instance cache keyed by shop. Entries are never removed, so each shop keeps its
        /// instance, data access object and mapping for the life of the process. Access is guarded
        /// by locking this dictionary.
        /// </summary>
        private static Dictionary<OnlineShop, ProductCategoryBLL> _instances = new Dictionary<OnlineShop, ProductCategoryBLL>();
        private readonly IProductCategoryDAL _dal;
        /// <summary>
        /// 属性对应数据表
        /// </summary>
        private readonly IProductMapping _productMapping;
        private readonly ProductAPI _api;
        public OnlineShop CurrentShop { get; private set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop"></param>
        private ProductCategoryBLL(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            CurrentShop = currentShop;
            // The data access object and the mapping are bound to this shop, while the API object
            // is the shared ProductAPI.Current.
            _dal = DALFactory.EnsureInstance.CreatePorductCategory(CurrentShop);
            _productMapping = new ProductMapping(currentShop);
            _api = ProductAPI.Current;
        }
        /// <summary>
        /// 根据分类id查询类目路径
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public LazadaProductCategory GetCategoryPaths(long categoryId)
        {
            return _dal.GetCategroyPaths(categoryId);
        }
        /// <summary>
        /// 按店铺获取实例
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public static ProductCategoryBLL CreateInstance(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            ProductCategoryBLL instance;
            // Lookup and insert run under one lock, so two threads asking for the same shop at
            // once get the same instance instead of each building one.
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
        /// 根据分类id查询对应的属性列表
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProductAttr[] GetAttrs(long categoryId)
        {
            // Reads the attributes from the platform API on every call; nothing here caches or
            // stores them.
            return ProductAPI.Current.GetCategoryAttributes(CurrentShop, categoryId, false);
        }
        /// <summary>
        /// 返回本地类目列表，查询无结果查询平台同步本地
        /// </summary>
        /// <returns></returns>
        public LazadaProductCategory[] GetLocalCategoryList()
        {
            // With categories stored locally, the full list is loaded and nested under root parent
            // 0. Otherwise the platform list is fetched, saved and returned as the API gave it,
            // without going through FindChildCategoryList.
            if (CheckIsExistCagetory())
            {
                var source = GetCategoryList().ToList();
                return FindChildCategoryList(source, 0);
            }
            return refreshCategory();
        }
        /// <summary>
        /// 将类目转成树结构
        /// </summary>
        /// <param name="source"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public LazadaProductCategory[] FindChildCategoryList(List<LazadaProductCategory> source, long parentId)
        {
            var list = new List<LazadaProductCategory>();
            // Scans the whole list at every level, so a tree of n items costs about n×n
            // comparisons. Items are changed in place: each kept item's Children is replaced by
            // its subtree, and leaves get an empty list, never null, because this method always
            // returns an array. Items not reachable from parentId are left out. Example: A(id 1,
            // parent 0) and B(id 2, parent 1) with parentId 0 give [A], with A.Children = [B] and
            // B.Children = [].
            foreach (var item in source)
            {
                if (item.ParentId == parentId)
                {
                    item.Children = FindChildCategoryList(source, item.CategoryId)?.ToList();
                    list.Add(item); 
                }
           
            }
            return list.ToArray();
        }
     
        /// <summary>
        /// 返回搜索关键词的本地类目列表
        /// </summary>
        /// <returns></returns>
        public LazadaProductCategory[] GetLocalCategoryKeyWordList(string keyword)
        {

                // Loads every stored category without checking that the store has any; with none
                // stored the result is an empty array.
                var source = _dal.SelectProductCategory().ToList();
                // Only leaves start an upward walk. Inner categories enter the result only as
                // ancestors of a kept leaf, so a matching category with no leaf below it is not
                // returned.
                var leaf = source.Where(m => m.Leaf).ToList();
                CategorySearch cateSearch = new CategorySearch();
                cateSearch.keyWrord = keyword;
                cateSearch.source = source;
                cateSearch.ListCategory = new List<LazadaProductCategory>();
                return FindChildCategoryList(FindUpCategoryList(cateSearch, leaf), 0);
            
        }

        public List<LazadaProductCategory> FindUpCategoryList(CategorySearch cateSearch, List<LazadaProductCategory> isleafSource)
        {
            // For each leaf, the list starts with the leaf and grows with its ancestors up to the
            // root, and the whole chain is kept when the keyword occurs anywhere in it. Example:
            // for leaf Cases under Accessories under Phones, keyword Access matches only the
            // middle item, yet [Cases, Accessories, Phones] is added.
            foreach (var item in isleafSource)
            {
                var list = new List<LazadaProductCategory>() ;
                list.Add(item);
                var isContain = this.containKeyword(cateSearch, item);
                upAllFindCategoryList(cateSearch, item.ParentId, ref list, ref isContain);

                if (isContain)
                {
                    cateSearch.ListCategory.AddRange(list);
                }

            }
            // A shared ancestor is added once per kept leaf below it. Distinct collapses these
            // repeats, which are the same objects taken from source. Results also accumulate
            // across calls that reuse one CategorySearch.
            return cateSearch.ListCategory.Distinct().ToList();

        }
        private bool containKeyword(CategorySearch cateSearch, LazadaProductCategory cate)
        {
            if (cate != null)
            {
                // Tests CategoryCnName and CategoryName with string.Contains, an ordinal,
                // case-sensitive substring test. A null name counts as no match. The keyword must
                // not be null when a name is present, because Contains throws on a null argument.
                if (cate.CategoryCnName?.Contains(cateSearch.keyWrord) == true || cate.CategoryName?.Contains(cateSearch.keyWrord) == true)
                {

                    return true;
                }
            }
            return false;
        }
        public void upAllFindCategoryList(CategorySearch cateSearch, long parentId, ref List<LazadaProductCategory> list, ref bool isContain)
        {
            // Each step finds the parent by CategoryId with a linear scan of source, so one walk
            // costs depth × n. The walk ends at a parent missing from source, or after adding a
            // category whose ParentId is 0.
            var categroty = cateSearch.source.Where(m => m.CategoryId == parentId).FirstOrDefault();
            if (categroty != null)
            {
                list.Add(categroty);
            }
            else
            {
                return;
            }
            // After a match, the check is skipped, but the walk goes on so the chain reaches the
            // root and the tree can be rebuilt from parent 0.
            if (isContain == false)
            {
                isContain = this.containKeyword(cateSearch, categroty);
            }
            if (categroty.ParentId!=0)
            {
                upAllFindCategoryList(cateSearch, categroty.ParentId, ref list, ref isContain);
            }
        }
        /// <summary>
        /// 属性设置才用
        /// </summary>
        /// <returns></returns>
        public void SaveLazadaProductMapping(LazadaProductMapping lazadaroductMapping)
        {
            _productMapping.SaveLazadaProductMapping(lazadaroductMapping);
        }
        /// <summary>
        /// 根据参数查询映射属性
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="key"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        public LazadaProductMapping SelectMapping(long categoryId, String key, string v)
        {
            // Returns null only when both key and value are blank; if just one is blank, the
            // lookup still runs.
            if (string.IsNullOrWhiteSpace(key) && string.IsNullOrWhiteSpace(v))
            {
                return null;
            }
            else
            {
                return _productMapping.SelectLazadaProductMapping(categoryId, key, v);
            }
        }
        /// <summary>
        /// 读取本地属性列表
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="sourceAttrName"></param>
        /// <param name="sourceAttrValue"></param>
        /// <returns></returns>
        public List<LazadaAttribute> ReadAttributeValue(long cateId, string sourceAttrName, string sourceAttrValue)
        {

            return _productMapping.ReadAttributeValue(cateId, sourceAttrName, sourceAttrValue);
        }
        /// <summary>
        /// 按分类id 本地属性名称 本地属性值保存属性映射
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="sourceAttrName"></param>
        /// <param name="sourceAttrValue"></param>
        /// <param name="targetAttrValue"></param>
        public void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, List<LazadaAttribute> targetAttrValue)
        {
            this._productMapping.SaveAttribute(cateId, sourceAttrName, sourceAttrValue, targetAttrValue);
        }
        /// <summary>
        /// 通过本地属性查询映射表里面的属性
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="sourceAttrName"></param>
        /// <returns></returns>
        public List<string> ReadAttributeName(long cateId, string sourceAttrName)
        {
            return this._productMapping.ReadAttributeName(cateId, sourceAttrName);
        }
        public void SaveAttributes(long cateId, string sourceAttrName, string SourceAttrValue)
        {
           this._productMapping.SaveAttributes(cateId, sourceAttrName, SourceAttrValue);

        }
        /// <summary>
        /// 检查是否存在类目
        /// </summary>
        /// <returns></returns>
        public bool CheckIsExistCagetory()
        {
            return _dal.CheckIsExistCategorys();
        }
     
        /// <summary>
        /// 查询本地类目
        /// </summary>
        /// <returns></returns>
        private List<LazadaProductCategory> GetCategoryList()
        {
            return _dal.SelectProductCategory().ToList();
        }
        /// <summary>
        /// 同步本地类目
        /// </summary>
        /// <param name="categoryList"></param>
        public void SaveCategoryList(LazadaProductCategory[] categoryList)
        {
            _dal.SaveProductCategory(categoryList);
        }
        /// <summary>
        /// 根据类目id查询类目列表
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public LazadaProductCategory[] SelectCategory(params long[] categoryid)
        {
           return  _dal.SelectProductCategoryName(categoryid);
        }
        /// <summary>
        /// 刷新同步平台类目
        /// </summary>
        /// <returns></returns>
        public LazadaProductCategory[] refreshCategory()
        {
            try
            {
                // The fetched list is saved before it is returned, so the next
                // GetLocalCategoryList finds stored categories and reads them locally. A failure
                // in the fetch or the save reaches the caller as an exception.
                var categoryList = _api.GetCategoryTree(CurrentShop).ToArray();
                SaveCategoryList(categoryList);
                return categoryList;
            }
            catch (System.Exception ex)
            {
                
                throw ex;
            }

        }
        /// <summary>
        /// 返回具有包含级联属性的类目对应下级类目集合
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="cascadeId"></param>
        /// <param name="path"></param>
        /// <returns>返回当前树结构的首层级联属性</returns>
        public LazadaCascadeProp[] GetNextCascadeProp(long categoryId, long cascadeId, string path)
        {
            return this._api.GetNextCascadeProp(CurrentShop, categoryId, cascadeId, path);
        }
    }
}
