namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// CamelCase form of LazadaSessionResponse. sellerId and timestamp match LazadaPushResponseBase
    /// fields.
    /// </summary>
    public class LazadaSession
    {
        /// <summary>
        /// id and memberId have no counterpart in LazadaSessionResponse, so a copy from it leaves
        /// them at 0.
        /// </summary>
        public long id { get; set; }
        public int memberId { get; set; }
        /// <summary>
        /// 卖家sellerId
        /// </summary>
        public string sellerId { get; set; }
        /// <summary>
        /// 全量推送：full，增量推送：inc
        /// </summary>
        public string syncType { get; set; }
        /// <summary>
        /// 会话账户列表，取第一个元素
        /// </summary>
        public string userAccountId { get; set; }
        /// <summary>
        /// 用户账户类型 1=卖家 2=买家
        /// </summary>
        public int userAccountType { get; set; }
        /// <summary>
        /// 会话ID (这个点设计的不好，暂时认为sessionid是userid的一对一)
        /// </summary>
        public string sessionId { get; set; }
        public int unreadCount { get; set; }
        public long toPosition { get; set; }
        public long selfPosition { get; set; }
        /// <summary>
        /// 站点id 示例：lazada_my
        /// </summary>
        public string siteId { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public long timestamp { get; set; }
    }
}
