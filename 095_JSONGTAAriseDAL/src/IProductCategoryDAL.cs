using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.DAL
{
    /// <summary>
    /// Storage for the category tree copied from the marketplace. SelectProductCategoryName is
    /// overloaded: one form looks up by one or more ids, the other by name.
    /// </summary>
    public interface IProductCategoryDAL
    {
        /// <summary>
        /// Reports whether any categories are already stored locally. Callers can use it to decide
        /// whether the tree still needs to be loaded before reading.
        /// </summary>
        bool CheckIsExistCagetory();

        /// <summary>
        /// 保存商品分类
        /// </summary>
        void SaveProductCategory(AriseProductCategory[] categoryList);

        /// <summary>
        /// 提取保存在本在的商品分类
        /// </summary>
        /// <returns></returns>
        AriseProductCategory[] SelectProductCategory();

        /// <summary>
        /// 根据id提取保存在本在的商品分类
        /// </summary>
        /// <returns></returns>
        AriseProductCategory[] SelectProductCategoryName(params long[] categoryId);


        /// <summary>
        /// 根据名称提取保存在本在的商品分类
        /// </summary>
        /// <returns></returns>
        AriseProductCategory[] SelectProductCategoryName(string name);

        /// <summary>
        /// 获取分类路径
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        AriseProductCategory GetCategroyPaths(long categoryId);
    }
}
