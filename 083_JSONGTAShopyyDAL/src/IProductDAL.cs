using JSON.GTA.Entity;
using JSON.GTA.Shopyy.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Shopyy.DAL
{
    /// <summary>
    /// Product storage contract. Products are addressed by a local integer id.
    /// </summary>
    public interface IProductDAL
    {
        /// <summary>
        /// 获取基本信息
        /// </summary>
        /// <returns></returns>
        ShopyyProductSimply[] GetAllProSimplys();
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <returns></returns>
        ShopyyProduct[] GetAllProducts();
        /// <summary>
        /// 添加单品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        bool SaveProduct(ShopyyProduct product);
        /// <summary>
        /// 修改单品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        bool UpdateProduct(ShopyyProduct product);
        /// <summary>
        /// 得到某一条基本信息
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        ShopyyProduct GetOneProductByLocalId(int localId);
        /// <summary>
        /// 删商品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        bool DeleteProduct(params int[] localId);
        /// <summary>
        /// 查询sku被使用的详情
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        List<string> GetUsedDetailByLocalIds(int[] localId);
    }
}
