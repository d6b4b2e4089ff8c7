using System;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Message store keyed by shop. Relations and details are saved as separate arrays, and details
    /// are read back per channel ID. QueryMessageMaxTime returns a nullable DateTime.
    /// </summary>
    public interface IMessageDAL
    {
        /// <summary>
        /// 将消息关系插入本地数据库
        /// </summary>
        /// <param name="currentShop">当前商铺</param>
        /// <param name="relation">消息关系</param>
        void SaveMessageRelation(OnlineShop currentShop, MsgRelationResult[] relation);

        /// <summary>
        /// 将消息明细插入本地数据库
        /// </summary>
        /// <param name="currentShop">当前商铺</param>
        /// <param name="detail">消息</param>
        void SaveMessageDetail(OnlineShop currentShop, MsgDetailResult[] detail);

        /// <summary>
        /// 将消息关系从本地数据库中查出
        /// </summary>
        /// <param name="currentShop">当前商铺</param>
        MsgRelationResult[] QueryMessageRelation(OnlineShop currentShop);

        /// <summary>
        /// 将消息明细从本地数据库中查出
        /// </summary>
        /// <param name="currentShop">当前商铺</param>
        /// <param name="channelId">交流ID</param>
        MsgDetailResult[] QueryMessageDetail(OnlineShop currentShop, String channelId);

        /// <summary>
        /// 查询本地消息数量
        /// </summary>
        /// <param name="currentShop">当前商铺</param>
        /// <param name="orderId">订单ID</param>
        /// <returns>查询结果</returns>
        int QueryOrderMessageCount(OnlineShop currentShop, Int64 orderId);

        /// <summary>
        /// 查询消息最大时间
        /// </summary>
        /// <param name="currentShop">当前商铺</param>
        /// <returns>消息最大时间</returns>
        DateTime? QueryMessageMaxTime(OnlineShop currentShop);
    }
}
