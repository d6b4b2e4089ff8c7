/*
 * Declares storage for product categories: an existence check, a bulk save, a full listing, and
 * lookups by one or more category ids or by name.
 */
using JSON.GTA.Wish.Entity;

namespace JSON.GTA.Wish.DAL
{
    public interface IProductCategoryDAL
    {
        bool CheckIsExistCagetory();
        void SaveProductCategory(ProductCategory[] categoryList);
        ProductCategory[] SelectProductCategory();
        ProductCategory[] SelectProductCategoryName(params long[] categoryId);
        ProductCategory[] SelectProductCategoryName(string name);
    }
}
