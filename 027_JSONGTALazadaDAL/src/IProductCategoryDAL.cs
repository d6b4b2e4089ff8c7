using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.DAL
{
    /// <summary>
    /// 类目存储
    /// </summary>
    public interface IProductCategoryDAL
    {
        void SaveProductCategory(LazadaProductCategory[] categoryList);

        LazadaProductCategory[] SelectProductCategoryName(params string[] name);

        LazadaProductCategory[] SelectProductCategoryName(params long[] categoryIds);

        LazadaProductCategory[] SelectProductCategory();

        bool CheckIsExistCategorys();

        LazadaProductCategory GetCategroyPaths(long categoryId);
    }
}
