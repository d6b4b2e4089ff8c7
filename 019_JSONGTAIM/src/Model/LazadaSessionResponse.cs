namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// Snake-case counterpart of LazadaSession, which adds id, memberId, sellerId and timestamp.
    /// Here user_account_type 1 means seller, whereas the message account types use 1 for buyer.
    /// </summary>
    public class LazadaSessionResponse
    {
        /// <summary>
        /// 全量推送：full，增量推送：inc
        /// </summary>
        public string sync_type { get; set; }
        /// <summary>
        /// 会话账户列表，取第一个元素
        /// </summary>
        public string user_account_id { get; set; }
        /// <summary>
        /// 用户账户类型 1=卖家 2=买家
        /// </summary>
        public int user_account_type { get; set; }
        /// <summary>
        /// 会话ID (这个点设计的不好，暂时认为sessionid是userid的一对一)
        /// </summary>
        public string session_id { get; set; }
        public int unread_count { get; set; }
        public long to_position { get; set; }
        public long self_position { get; set; }
        /// <summary>
        /// 站点id 示例：lazada_my
        /// </summary>
        public string site_id { get; set; }
    }
}
