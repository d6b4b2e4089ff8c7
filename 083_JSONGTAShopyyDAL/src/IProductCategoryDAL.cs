using JSON.GTA.Entity;
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.DAL
{
   /// <summary>
   /// Storage contract for categories and common SKU properties of one store, implemented against
   /// SQLite.
   /// </summary>
   public  interface IProductCategoryDAL
    {
        /// <summary>
        /// 保存商品分类
        /// </summary>
        /// <param name="categoryList">分类集合</param>
        /// <returns></returns>
        void SaveProductCategory(ProductCategory[] categoryList);
        /// <summary>
        /// 获取商品分类
        /// </summary>
        /// <param name="Identifier">标识</param>
        /// <returns></returns>

        ProductCategory[] SelectProductCategory(string Identifier);
        /// <summary>
        ///获取指定分类名称
        /// </summary>
        /// <param name="Identifier">标识</param>
        /// <param name="categoryId">指定分类ID</param>
        /// <returns></returns>
        ProductCategory[] SelectProductCategoryName(string Identifier, params long[] categoryId);
        /// <summary>
        ///  判断当前是否存在分类，返回一个Boo类型的值
        /// </summary>
        /// <param name="Identifier">店铺标识</param>
        /// <returns></returns>
        bool CheckIsExistCategorys(string Identifier);
        /// <summary>
        /// 获取单个分类的路径
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        string SelectProductPath(long categoryId);
        /// <summary>
        /// 保存常用属性
        /// </summary>
        /// <returns></returns>
       void SaveCommonProperty(CommonSkuProperty property);

        /// <summary>
        /// 删除常用属性
        /// </summary>
        /// <param name="propertyId">常用属性Id</param>
        /// <returns></returns>
         bool DeleteCommonProperty(int propertyId);

         /// <summary>
         /// 获取常用属性
         /// </summary>
         /// <returns></returns>
         CommonSkuProperty[] SelectCommonProperty();
    }
}
