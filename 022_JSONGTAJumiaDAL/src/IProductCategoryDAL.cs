using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.DAL
{
    /// <summary>
    /// Contract for storing marketplace product categories. Two lookup overloads share one name and
    /// differ only by key type, so a call passes either category IDs or category names, never both.
    /// </summary>
    public interface IProductCategoryDAL
    {
        /// <summary>
        /// 保存商品分类
        /// </summary>
        void SaveProductCategory(JumiaProductCategorie[] categoryList);

        /// <summary>
        /// 获取商品分类
        /// </summary>
        JumiaProductCategorie[] SelectProductCategory();

        /// <summary>
        /// 根据分类ID查询分类名称
        /// </summary>
        JumiaProductCategorie[] SelectProductCategoryName(params long[] categoryId);

        /// <summary>
        /// 根据分类名字查分类名字
        /// </summary>
        JumiaProductCategorie[] SelectProductCategoryName(params string[] name);

        /// <summary>
        /// 返回是否已经存在Category
        /// </summary>
        bool CheckIsExistCategorys();
    }
}
