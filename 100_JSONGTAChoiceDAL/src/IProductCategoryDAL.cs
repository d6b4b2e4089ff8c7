using System;

using JSON.GTA.Ali.Entity;
namespace JSON.GTA.Choice.DAL
{
    public interface IProductCategoryDAL
    {
        /// <summary>
        /// 查询类目是否被使用规格类目
        /// </summary>
        /// <returns></returns>
        bool CheckIsExistCagetory();
        /// <summary>
        /// 保存类目
        /// </summary>
        /// <param name="categoryList"></param>
        void SaveProductCategory(AliProductCategory[] categoryList);
        /// <summary>
        /// 类目查询
        /// </summary>
        /// <returns></returns>
        AliProductCategory[] SelectProductCategory();

        /// <summary>
        /// 查询类目名
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        AliProductCategory[] SelectProductCategoryName(params long[] categoryId);



        /// <summary>
        /// 查询类目名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        AliProductCategory[] SelectProductCategoryName(string name);

        /// <summary>
        /// Pairs with IProductDAL.UpdateCarCascadeDatas, which stores car cascade values for a
        /// product.
        /// </summary>
        bool IsCarCascade(Int64 categoryId);

        /// <summary>
        /// Returns one category for a single id, unlike the array-returning lookups.
        /// </summary>
        AliProductCategory GetCategroyPaths(long categoryId);

    }
}
