using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 必须要有店铺的API
    /// </summary>
    public interface IMustHaveShopInfo
    {
        /// <summary>
        /// 当前店铺
        /// </summary>
        OnlineShop CurrentShop { get; }
    }
}
