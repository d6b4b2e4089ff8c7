using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 商品流量分析
    /// </summary>
    public interface IProductTrafficApi : IMustHaveShopInfo
    {
        /// <summary>
        /// 获取商品的流量参数
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        JSON.GTA.Ali.Entity.AliProEverydayBusinessInfo[]  GetTrafficByProductId(long productId);
    }
}
