using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 交易相关
    /// </summary>
    public interface ITradeAPI : IMustHaveShopInfo
    {
        /// <summary>
        /// 根据订单ID获取订单信息
        /// </summary>
        /// <param name="orderId">订单ID</param>
        /// <returns>订单信息</returns>
        TradeOrder FindOrderById(long orderId);

        /// <summary>
        /// 查询买家账户等级
        /// </summary>
        /// <returns></returns>
        string QueryAccountLevel(string buyerLoginId);
    }
}
