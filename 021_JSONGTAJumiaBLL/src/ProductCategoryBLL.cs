/*
 * Category access for one Jumia shop. CreateInstance hands out one cached instance per OnlineShop,
 * made under a lock on the cache, and each instance gets a category DAL for that shop from
 * DALFactory. Fetching the tree from the platform and saving it are separate calls: the caller
 * passes the array from GetChildrenPostCategoryById to SaveCategoryList. Existence checks and
 * lookups by id or name read the local store, while GetAttrs always asks the platform.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.API;
using JSON.GTA.Jumia.DAL;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BLL
{
    /// <summary>
    /// 类目：the shop's category tree from Jumia, kept in the local store, and category attributes.
    /// One instance per shop.
    /// </summary>
    public class ProductCategoryBLL
    {
        /// <summary>
        /// Looked up through OnlineShop's Equals and GetHashCode. Nothing in this class removes
        /// entries, so each shop's instance lives for the rest of the process.
        /// </summary>
        private static readonly Dictionary<OnlineShop, ProductCategoryBLL> _instances = new Dictionary<OnlineShop, ProductCategoryBLL>();
        private readonly IProductCategoryDAL _dal;

        public OnlineShop CurrentShop { get; private set; }

        private ProductCategoryBLL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            _dal = DALFactory.EnsureInstance.CreateProductCategoryDAL(currentShop);
        }

        public static ProductCategoryBLL CreateInstance(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                // Rejected up front because a Dictionary cannot take a null key.
                throw new ArgumentNullException("currentShop");
            }
            // The lock makes the check and the add one step, so concurrent first calls for the
            // same shop get the same instance.
            lock (_instances)
            {
                ProductCategoryBLL instance;
                if (!_instances.TryGetValue(currentShop, out instance))
                {
                    instance = new ProductCategoryBLL(currentShop);
                    _instances[currentShop] = instance;
                }
                return instance;
            }
        }

        /// <summary>
        /// 本地是否已有类目
        /// </summary>
        public bool CheckIsExistCagetory()
        {
            return _dal.CheckIsExistCategorys();
        }

        /// <summary>
        /// 从平台获取类目树
        /// </summary>
        public JumiaProductCategorie[] GetChildrenPostCategoryById()
        {
            // Fetches again on every call; nothing is cached or stored here.
            return ProductAPI.Current.GetCategoryTree(CurrentShop).ToArray();
        }

        /// <summary>
        /// 保存类目树（替换本地类目）
        /// </summary>
        public void SaveCategoryList(JumiaProductCategorie[] categoryList)
        {
            // Stores only what the caller passes in; the fetch does not save by itself.
            _dal.SaveProductCategory(categoryList);
        }

        public JumiaProductCategorie[] SelectCategory(long[] categoryIds)
        {
            return _dal.SelectProductCategoryName(categoryIds);
        }

        public JumiaProductCategorie[] SelectCategory(string[] names)
        {
            return _dal.SelectProductCategoryName(names);
        }

        /// <summary>
        /// 获取类目属性与规格
        /// </summary>
        public ProductAttr[] GetAttrs(long categoryId)
        {
            // Goes straight to the platform without consulting the local store.
            return ProductAPI.Current.GetCategoryAttributes(categoryId, CurrentShop);
        }
    }
}
