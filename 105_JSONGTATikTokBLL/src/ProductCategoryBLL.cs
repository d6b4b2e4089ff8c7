/*
 * Manages TikTok product categories for one shop. CreateInstance hands out one cached object per
 * shop, and each object holds a local store and an API client bound to that shop. Category lists
 * are copied from the API into local storage when none exist or a refresh is forced. They are then
 * read back and nested into a tree under the root parent id "0". Keyword, name and id lookups read
 * local storage only, while attributes, category rules and brands come from the API on every call.
 * Attribute names are batch-translated into Chinese display names, and the brand list gets a
 * leading no-brand entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.DAL;
using JSON.GTA.TikTok.DAL.Impl;
using JSON.GTA.TikTok.API;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.BLL;
using JSON.GTA.BasicLibrary;
using System.Security.Cryptography;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// 产品类别业务逻辑类
    /// </summary>
    public class ProductCategoryBLL
    {
        /// <summary>
        /// Holds one instance per shop, shared by all callers. CreateInstance guards access by
        /// locking this dictionary, and entries are never removed.
        /// </summary>
        private static Dictionary<OnlineShop, ProductCategoryBLL> _instances = new Dictionary<OnlineShop, ProductCategoryBLL>();
        /// <summary>
        /// The local store and the API client are both built for the shop given to the constructor,
        /// so an instance never serves another shop.
        /// </summary>
        private ITikTokCategroyDal _dal;
        private CategoryApi _productCategoryAPI;

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Used only by GetAttributes, to turn attribute names into Chinese display names.
        /// </summary>
        TranslatorBLL translatorBLL = new TranslatorBLL(); //翻译对象

        /// <summary>
        /// Private, so instances come only from CreateInstance, which caches them per shop.
        /// </summary>
        private ProductCategoryBLL(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this.CurrentShop = currentShop;
            _dal = new TikTokCategroyDal(currentShop);
            _productCategoryAPI = new CategoryApi(currentShop);
        }

        /// <summary>
        /// 产品类别管理操作对象构造函数
        /// </summary>
        public static ProductCategoryBLL CreateInstance(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            ProductCategoryBLL result;
            // Lookup and insert happen under one lock, so two threads asking for the same shop at
            // once get the same instance instead of two. The key is matched by the dictionary's
            // equality for OnlineShop.
            lock (_instances)
            {
                if (!_instances.TryGetValue(currentShop, out result))
                {
                    result = new ProductCategoryBLL(currentShop);
                    _instances[currentShop] = result;
                }
            }

            return result;
        }

        /// <summary>
        /// 获取本店铺Online产品类别列表
        /// </summary>
        /// <param name="isRefresh">强制刷新</param>
        public TikTokCategoryInfo[] GetLocalShopCategoryList(bool isRefresh = false)
        {
            // The API is called only when local storage holds no categories or the caller forces a
            // refresh. A null or empty API answer leaves stored data untouched, so the tree is
            // then built from whatever was stored before.
            if (!CheckIsExistCagetory() || isRefresh)
            {
                var list = _productCategoryAPI.GetCategories();
                if (list != null && list.Count > 0)
                {
                    _dal.SaveProductCategory(list.ToArray());
                }
            }
            // The tree is always built from local storage, never straight from the API result, so
            // freshly saved rows and older rows are read the same way.
            var cateList = _dal.SelectProductCategory().ToList();
            // "0" is taken as the parent id of top-level categories.
            return FindChildCategoryList(cateList, "0");
        }

        /// <summary>
        /// 遍历子类别
        /// </summary>
        /// <param name="source">列表</param>
        /// <param name="parentId">父节点ID</param>
        /// <returns>类别列表</returns>
        private TikTokCategoryInfo[] FindChildCategoryList(List<TikTokCategoryInfo> source, string parentId)
        {
            // Scans the whole flat list on every call and recurses into each non-leaf match,
            // linking the same category objects into the tree. Leaves get null rather than an
            // empty array. Example: rows A (parent 0), B (parent A, leaf) and C (parent 0, leaf)
            // give [A{B}, C].
            List<TikTokCategoryInfo> children = new List<TikTokCategoryInfo>();

            foreach (TikTokCategoryInfo item in source)
            {
                if (item.ParentId == parentId)
                {
                    if (item.IsLeaf)
                    {
                        item.ChildCategories = null;
                    }
                    else
                    {
                        item.ChildCategories = this.FindChildCategoryList(source, item.Id);
                    }
                    children.Add(item);
                }
            }
            return children.ToArray();
        }
        /// <summary>
        /// 是否存在类别记录
        /// </summary>
        /// <returns>true存在，false不存在</returns>
        internal bool CheckIsExistCagetory()
        {
            return _dal.CheckIsExistCagetory();
        }


        /// <summary>
        /// 本地搜索
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public TikTokCategoryInfo[] searchCategoryKeyword(string keyword)
        {
            // Searches only categories already stored locally, not the API.
            return _dal.SelectProductCategoryName(keyword);
        }

        /// <summary>
        /// 查询类别名称
        /// </summary>
        /// <param name="categoryName">类别名称</param>
        public TikTokCategoryInfo[] SelectProductCategoryNames(params string[] categoryName)
        {
            return _dal.SelectProductCategoryNames(categoryName);
        }

        /// <summary>
        /// 查询类别ID
        /// </summary>
        /// <param name="categoryId">类别ID</param>
        /// <returns></returns>
        public TikTokCategoryInfo[] SelectProductCategoryId(params string[] categoryId)
        {
            return _dal.SelectProductCategoryId(categoryId);
        }

        /// <summary>
        /// 获取类别属性
        /// </summary>
        /// <param name="categoryId">类别ID</param>
        public List<TikTokCategoryAttribute> GetAttributes(string categoryId)
        {
            var result = _productCategoryAPI.GetAttributes(categoryId);
            if (result != null && result.Count > 0)
            {
                // All names are joined with a full-width semicolon so that one translation call
                // covers the whole list. For example, Color and Size become "Color；Size".
                string sourceText = string.Join("；", result.Select(s => s.Name)); // 内容翻译
                string[] transContent = new string[0];
                try
                {
                    string text = translatorBLL.Translate(sourceText, LanguagesEnum.auto, LanguagesEnum.zh, true);
                    if (!text.IsEmpty())
                    {
                        // Splits on both the full-width and the ASCII semicolon, so a result such
                        // as "颜色;尺寸" still gives two parts.
                        transContent = text.Split(new string[] { "；", ";" }, StringSplitOptions.None);
                    }
                }
                catch
                {

                }
                // Translations are applied by position only when the number of parts equals the
                // number of attributes. A swallowed translation exception, an empty result or a
                // name that itself contains a semicolon changes that count and leads to the
                // fallback. The fallback only fills empty display names with the original name.
                if (transContent.Length == result.Count)
                {
                    for (int i = 0; i < result.Count; i++)
                    {
                        result[i].DisplayName = transContent[i];
                    }
                }
                else
                {
                    foreach (var attr in result)
                    {
                        if (attr.DisplayName.IsEmpty())
                        {
                            attr.DisplayName = attr.Name;
                        }
                    }
                }
            }
            // A null or empty API result is returned as it came.
            return result;
        }

        /// <summary>
        /// 获取店铺下产品类目规则
        /// </summary>
        /// <param name="categoryId">类目ID</param>
        /// <returns></returns>
        public List<TikTokCategoryRule> GetCategoryRule(string categoryId)
        {
            return _productCategoryAPI.GetCategoryRule(categoryId);
        }

        /// <summary>
        /// 根据类目id查询可用品牌
        /// </summary>
        /// <param name="categoryId">类目id，类目id须为末级类目，需先调用获取类目列表 api 接口查询末级类目id</param>
        /// <returns></returns>
        public List<TikTokCategoryBrand> GetBrands(string categoryId)
        {
            var result = _productCategoryAPI.GetBrands(categoryId);
            // A pseudo brand with a null Id is put first so the caller can choose no brand. ToList
            // then builds a new list.
            result.Insert(0, new TikTokCategoryBrand { Name = "No  Brand", Id = null, AuthStatus = TikTokBrandAuthStatus.CustomAdded });
            return result.ToList();
        }

    }
}
