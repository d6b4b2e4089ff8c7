using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.DAL
{
    /// <summary>
    /// Contract for storing products. Each one is addressed by an int local ID, held separately
    /// from any marketplace identifier. Save, update and delete report success as a bool.
    /// </summary>
    public interface IProductDAL
    {
        /// <summary>
        /// 保存商品
        /// </summary>
        bool SaveProduct(JumiaProduct product);

        /// <summary>
        /// 查询所有商品
        /// </summary>
        JumiaProduct[] GetAllProducts();

        /// <summary>
        /// 查询所有商品简略信息
        /// </summary>
        JumiaProductSimply[] GetAllProductSimplys();

        /// <summary>
        /// 根据本地Id查询商品
        /// </summary>
        JumiaProduct GetOneProduct(int localId);

        /// <summary>
        /// 更新商品
        /// </summary>
        bool UpdateProduct(JumiaProduct product);

        /// <summary>
        /// 根据LocalId删除
        /// </summary>
        bool DeleteProduct(params int[] localId);

    }
}
