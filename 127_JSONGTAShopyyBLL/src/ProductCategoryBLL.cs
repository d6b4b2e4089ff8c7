using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.API;
using JSON.GTA.Shopyy.DAL;
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BLL
{
    /// <summary>
    /// A Shopyy shop's categories, kept in the platform's database: read from the shop the first time, or on refresh.
    /// </summary>
    public class ProductCategoryBLL
    {
        private readonly IProductCategoryDAL _categoryDAL;

        private ProductCategoryBLL(OnlineShop shop)
        {
            CurrentShop = shop;
            _categoryDAL = DALFactory.EnsureInstance.CreateProductCategoryDAL(shop);
        }

        public static ProductCategoryBLL CreateInstance(OnlineShop shop)
        {
            return new ProductCategoryBLL(shop);
        }

        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// The shop's categories, read from the shop when none are kept yet or when refreshing.
        /// </summary>
        public ProductCategory[] GetCategorys(bool isRefresh = false)
        {
            if (isRefresh || !_categoryDAL.CheckIsExistCategorys(CurrentShop.ShopIdentity))
                _categoryDAL.SaveProductCategory(ProductAPI.Current.GetCategoryList(CurrentShop).ToArray());
            return _categoryDAL.SelectProductCategory(CurrentShop.ShopIdentity);
        }

        /// <summary>
        /// The kept categories of these ids.
        /// </summary>
        public IEnumerable<ProductCategory> SelectCategory(long[] categoryIds)
        {
            GetCategorys();
            return _categoryDAL.SelectProductCategoryName(CurrentShop.ShopIdentity, categoryIds.Distinct().ToArray());
        }

        /// <summary>
        /// The category's path of names from the top.
        /// </summary>
        public string ProductCategoryPath(long categoryId)
        {
            GetCategorys();
            return _categoryDAL.SelectProductPath(categoryId);
        }
    }
}
