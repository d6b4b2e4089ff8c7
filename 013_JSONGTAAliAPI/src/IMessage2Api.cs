using System;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 消息中心API
    /// </summary>
    public interface IMessage2Api
    {
        /// <summary>
        /// 创建一个新的话题或者向已有话题发送一条消息（问题通知，交易通知）
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="msgType">消息交互类型</param>
        /// <param name="externId">话题的外部绑定ID(OrderId)</param>
        /// <param name="channelId">话题id，用于向已有话题发送消息时传入该参数</param>
        /// <param name="buyerId">买家ID</param>
        /// <param name="content">消息内容</param>
        /// <param name="imageUrl">图片url，可空</param>
        bool AddMessage(OnlineShop currentShop, MsgTypes msgType, string externId, ref string channelId, string buyerId, string content, string imageUrl);

        /// <summary>
        /// 查询话题中的消息列表
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="currentPage">当前页码（默认1）</param>
        /// <param name="pageSize">页大小（默认10）</param>
        /// <param name="channelId">会话ID(消息中心唯一)</param>
        /// <param name="externId"></param>
        MsgDetailResult[] QuerymsgDetail(OnlineShop currentShop, int currentPage, int pageSize, string channelId, string externId);

        /// <summary>
        /// 通过买家ID查询channelId
        /// </summary>
        /// <param name="buyerIds"></param>
        /// <returns></returns>
        string[] QueryChannelIdByBuyerId(OnlineShop currentShop, params string[] buyerIds);

        /// <summary>
        /// 查询话题列表
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="currentPage">当前页码（默认1）</param>
        /// <param name="isUnReader">是否未读</param>
        /// <param name="isUnDeale">是否未处理</param>
        /// <param name="rank">等级</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">截止时间</param>
        MsgRelationResult[] QueryMsgRelationList(OnlineShop currentShop, int currentPage, bool? isUnReader, bool? isUnDeale, MsgRank? rank, DateTime? startTime, DateTime? endTime);

        /// <summary>
        /// 设置话题为是否已被处理
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="channelId">话题唯一ID</param>
        /// <param name="dealStat">是否处理</param>
        bool SetMsgProcessed(OnlineShop currentShop, string channelId, bool dealStat);

        /// <summary>
        /// 设置话题等级
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="channelId">话题ID</param>
        /// <param name="rank">等级</param>
        bool SetMsgRank(OnlineShop currentShop, string channelId, MsgRank rank);

        /// <summary>
        /// 设置话题为已读
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="channelId">话题ID</param>
        bool[] SetMsgRead(OnlineShop currentShop, params string[] channelId);

        /// <summary>
        /// 通过买家id查询消息结果
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="buyerLoginId"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        MsgDetailResult[] QueryMsgDetailByBuyerId(OnlineShop currentShop, string buyerLoginId, int currentPage, int pageSize);
    }
}
