/*
 * Serves product categories for one online shop. Category data comes from the remote category API,
 * is stored through the DAL, and is read back and assembled into parent/child trees.
 * CreateInstance caches one instance per shop, and each instance holds its own DAL and API objects
 * built from that shop. FindChildCategoryList turns flat lists into trees, starting at ParentId 0
 * and recursing on CategoryId. Keyword search walks every leaf category up through its parents,
 * keeps whole chains in which any member matches, and rebuilds a tree from the kept nodes.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GTA.Collect.Model;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.DAL;

namespace JSON.GTA.Arise.BLL
{
    public class ProductCategoryBLL:JSON.GTA.Entity.NotifyPropertyBase
    {
        private readonly JSON.GTA.Arise.DAL.IProductCategoryDAL _dal;
        private readonly JSON.GTA.Arise.API.ProductAPI _api;
        private readonly JSON.GTA.Arise.API.ProductCategoryAPI _productCategoryAPI;

        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Private so that callers go through CreateInstance, which keeps one object per shop;
        /// every dependency is built from the shop passed here.
        /// </summary>
        private ProductCategoryBLL(JSON.GTA.Entity.OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            CurrentShop = currentShop;
            _dal = new JSON.GTA.Arise.DAL.ProductCategoryDAL(currentShop);
            _api = JSON.GTA.Arise.API.ProductAPI.EnsureInstance(currentShop);
            _productCategoryAPI = JSON.GTA.Arise.API.ProductCategoryAPI.EnsureInstance(currentShop);
        }
        public AriseProductCategory GetCategoryPaths(long categoryId)
        {
            return _dal.GetCategroyPaths(categoryId);
        }

        /// <summary>
        /// Returns the cached object for this shop, creating and storing it on first request. The
        /// lock on the shared dictionary stops two threads from creating separate objects for the
        /// same shop. Shops are matched by the dictionary's key equality for OnlineShop.
        /// </summary>
        public static ProductCategoryBLL CreateInstance(JSON.GTA.Entity.OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }

            ProductCategoryBLL o;
            lock (_instances)
            {
                if (!_instances.TryGetValue(currentShop, out o))
                {
                    o = new ProductCategoryBLL(currentShop);
                    _instances[currentShop] = o;
                }
            }
            return o;
        }

        /// <summary>
        /// Per-shop cache filled only by CreateInstance; nothing here removes entries, so each
        /// object stays for the life of the process.
        /// </summary>
        private static Dictionary<JSON.GTA.Entity.OnlineShop, JSON.GTA.Arise.BLL.ProductCategoryBLL> _instances = new Dictionary<JSON.GTA.Entity.OnlineShop, ProductCategoryBLL>();

        /// <summary>
        /// 获取所有货源分类
        /// </summary>
        /// <returns></returns>
        public AriseProductCategory[] refreshCategory()
        {
            // The remote tree arrives as an array and is saved as received before it is nested
            // below.
            AriseProductCategory[] Ariselist = _productCategoryAPI.GetCategoryTree();
            SaveCategoryList(Ariselist);
            // Top-level categories have ParentId 0, so the tree is built down from them.
            return FindChildCategoryList(Ariselist.ToList(), 0);
        }

        public AriseProductCategory[] SelectCategory(params long[] categoryid)
        {
            // When the ids fail this check, an empty array is returned and the store is not
            // queried.
            if (categoryid.IsEmptyAndGreaterThanZero())
            {
                return _dal.SelectProductCategoryName(categoryid);
            }
            else return new AriseProductCategory[] { };
        }

        /// <summary>
        /// 刷新类目的属性和属性值
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="isRefresh"></param>
        /// <returns></returns>
        public ProductAttr[] GetProductAttributes(long categoryId, bool isRefresh = false)
        {
            ProductAttr[] list = _productCategoryAPI.GetProductAttributes(categoryId, isRefresh);
            // Only the first attribute marked IsBrandProperty receives the brand list, which
            // replaces its previous Children.
            if (list.Contains(m => m.IsBrandProperty))
            {
                list.FirstOrDefault(i => i.IsBrandProperty).Children = new ReadOnlyCollection<ProductAttrValue>(GetProductBrands(categoryId, isRefresh));
            }
            return list;
        }

        /// <summary>
        /// 刷新产品类目属性下的子属性，属性值
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="isRefresh"></param>
        /// <returns></returns>
        public ProductAttrValue[] GetProductBrands(long categoryId, bool isRefresh)
        {
            List<ProductAttrValue> list = new List<ProductAttrValue>();
            ProductAttrValue[] o = _productCategoryAPI.GetProductBrands(categoryId, true);
            // When no returned value is exactly "Nobrand", a fixed No Brand entry is placed first,
            // ahead of the API values. The comparison is exact and case-sensitive.
            if (!o.Contains(m => m.Value == "Nobrand"))
            {
                list.Add(new ProductAttrValue
                {
                    Id = 6564500,
                    Value = "No Brand"
                });
            }

            list.AddRange(o);
            return list.ToArray();
        }

        /// <summary>
        /// 获取产品HS编码
        /// </summary>
        /// <param name="key_words"></param>
        /// <returns></returns>
        public ProductHsCodeInfo[] GetHsCodeInfos(string key_words)
        {
            return this._productCategoryAPI.GetHsCodeInfos(key_words);
        }


        /// <summary>
        /// 产品HS编码预测接口
        /// </summary>
        /// <param name="image_url">必须上传到ICBU图片系统上</param>
        /// <param name="title">产品标题</param>
        /// <param name="properties">属性</param>
        /// <param name="category_id">类别</param>
        /// <returns></returns>
        public ProductHsCodeInfo[] HscodeForecastQuery(string image_url, string title, AriseProductProperty[] properties, long category_id)
        {
            return this._productCategoryAPI.HscodeForecastQuery(image_url, title, properties, category_id);
        }

        /// <summary>
        /// 保存产品分类信息
        /// </summary>
        /// <param name="categoryList"></param>
        public void SaveCategoryList(AriseProductCategory[] categoryList)
        {
            _dal.SaveProductCategory(categoryList);
        }

        /// <summary>
        /// 获取货源产品分类
        /// </summary>
        /// <returns></returns>
        public AriseProductCategory[] GetCategoryList()
        {
            return _dal.SelectProductCategory();
        }

        /// <summary>
        /// 获取货源产品分类
        /// </summary>
        /// <returns></returns>
        public AriseProductCategory[] GetLocalCategoryList()
        {
            // Reads stored categories when any exist. Otherwise refreshCategory fetches and saves
            // them, so later calls are served from the store.
            if (CheckIsExistCagetory())
            {
                List<AriseProductCategory> cateList = GetCategoryList().ToList();
                return FindChildCategoryList(cateList, 0);
            }
            else
            {
                return refreshCategory();
            }
        }


        /// <summary>
        /// Collects the items of source whose ParentId equals parentId and recurses with each one's
        /// CategoryId to fill its Children. Children is set on the objects in source themselves.
        /// Example: A(id 1, parent 0), B(id 2, parent 1) and C(id 3, parent 0) with parentId 0
        /// return [A, C], with A.Children = [B] and C.Children empty. Each level scans the whole
        /// list.
        /// </summary>
        public AriseProductCategory[] FindChildCategoryList(List<AriseProductCategory> source, long parentId)
        {
            List<AriseProductCategory> list = new List<AriseProductCategory>();

            foreach (AriseProductCategory cate in source)
            {
                if (cate.ParentId == parentId)
                {
                    cate.Children = FindChildCategoryList(source, cate.CategoryId)?.ToList();
                    list.Add(cate);
                }
            }

            return list.ToArray();
        }

        internal bool CheckIsExistCagetory()
        {
            return _dal.CheckIsExistCagetory();
        }

        /// <summary>
        /// 按关键词查询本地全部的关联类目
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public AriseProductCategory[] GetLocalCategoryKeyWordList(string keyword)
        {
            // The full stored list is kept for parent lookups, while only leaves start a search.
            List<AriseProductCategory> cateList = _dal.SelectProductCategory().ToList();

            List<AriseProductCategory> isLeafSource = null;

            isLeafSource = cateList.Where(m => m.Leaf).ToList();

            CategorySearch cateSearch = new CategorySearch();
            cateSearch.keyWrord = keyword;
            cateSearch.source = cateList;
            cateSearch.ListCategory = new List<AriseProductCategory>();

            // The result holds matching leaves together with all their ancestors, so
            // FindChildCategoryList below can nest them from the roots.
            List<AriseProductCategory> f = FindUpCategoryList(cateSearch, isLeafSource);

            AriseProductCategory[] rel = FindChildCategoryList(f, 0);

            return rel;
        }

        /// <summary>
        /// For each leaf, builds the chain leaf, parent, up to root, and adds the whole chain to
        /// ListCategory if any node in it matches. Example: leaf "Cases" sits under "Accessories",
        /// which sits under root "Phones"; with keyword "Phones" the leaf does not match but the
        /// root does, so all three are added. Distinct drops ancestors shared by several matching
        /// leaves, using the type's default equality.
        /// </summary>
        public List<AriseProductCategory> FindUpCategoryList(CategorySearch cateSearch, List<AriseProductCategory> isleafSource)
        {
            foreach (AriseProductCategory cate in isleafSource)
            {
                List<AriseProductCategory> list = new List<AriseProductCategory>();
                list.Add(cate);
                bool isContain = containKeyword(cateSearch, cate);
                upAllFindCategoryList(cateSearch, cate.ParentId, ref list, ref isContain);
                if (isContain)
                {
                    cateSearch.ListCategory.AddRange(list);
                }
            }

            return cateSearch.ListCategory.Distinct().ToList();
        }

        /// <summary>
        /// Appends the category whose CategoryId is parentId and keeps going upward. It stops when
        /// no such category exists or after adding one with ParentId 0. The walk continues after a
        /// match because the whole chain is needed to rebuild the tree. Once isContain is true it
        /// is not tested again.
        /// </summary>
        public void upAllFindCategoryList(CategorySearch cateSearch, long parentId, ref List<AriseProductCategory> list, ref bool isContain)
        {
            AriseProductCategory cate = cateSearch.source.Where(m => m.CategoryId == parentId).FirstOrDefault();
            if (cate == null)
            {
                return;
            }
            else
            {
                list.Add(cate);
            }

            if (!isContain)
            {
                isContain = containKeyword(cateSearch, cate);
            }

            if (cate.ParentId != 0)
            {
                upAllFindCategoryList(cateSearch, cate.ParentId, ref list, ref isContain);
            }
        }

        /// <summary>
        /// A category matches when either name contains the keyword as a case-sensitive ordinal
        /// substring, or when its id as text equals the keyword exactly. So keyword "12" matches id
        /// 12 but not id 123, unless a name contains "12".
        /// </summary>
        private bool containKeyword(CategorySearch cateSearch, AriseProductCategory cate)
        {
            if (cate != null)
            {
                if (cate.CategoryCnName?.Contains(cateSearch.keyWrord) == true ||
                   cate.CategoryId.ToString() == cateSearch.keyWrord ||
                    cate.CategoryName?.Contains(cateSearch.keyWrord) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Holds the state shared across one keyword search: source for parent lookups, the keyword,
    /// and the accumulated matches.
    /// </summary>
    public class CategorySearch
    {
        public List<AriseProductCategory> source { get; set; }

        public string keyWrord { get; set; }

        public List<AriseProductCategory> ListCategory { get; set; }
    }
}
