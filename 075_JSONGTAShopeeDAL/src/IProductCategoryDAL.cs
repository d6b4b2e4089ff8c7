using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.DAL
{
    /// <summary>
    /// Shopee产品目录数据访问对象
    /// </summary>
    public interface IProductCategoryDAL
    {
        /// <summary>
        /// 保存产品目录
        /// </summary>
        /// <param name="categoryList">数据库产品目录数据集</param>
        void SaveProductCategory(ProductCategory[] categoryList);

        /// <summary>
        /// 根据不同站点查询类目
        /// </summary>
        /// <param name="countriesCode">传入站点</param>
        /// <returns></returns>
        ProductCategory[] SelectProductCategory(string countriesCode);

        /// <summary>
        /// 查询[选中的]类目名称，将类目Id转化为name拼接
        /// </summary>
        /// <param name="countryCode">当前保存的国家站点</param>
        /// <param name="categoryId">类目ID</param>
        /// <returns></returns>
        ProductCategory[] SelectProductCategoryName(string countryCode, params long[] categoryId);

        /// <summary>
        /// 查询当前站点是否存在类目
        /// </summary>
        /// <param name ="countryCode">国家站点</param>
        /// <returns></returns>
        bool CheckIsExistCategorys(string countryCode);
        /// <summary>
        /// 获取类目路径
        /// </summary>
        /// <param name="categoryId">类目ID</param>
        /// <param name="countryCode">国家Code</param>
        /// <returns></returns>
        ProductCategory GetCategroyPaths(long categoryId, string countryCode);
    }
}
