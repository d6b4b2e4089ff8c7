namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// Envelope for one pushed event. message_type tells which payload data carries, so the TData
    /// chosen for deserializing has to match it. seller_id and timestamp sit here, not in the
    /// payload.
    /// </summary>
    public class LazadaPushResponseBase<TData>
    {
        public string seller_id { get; set; }
        /// <summary>
        /// 消息推送类型
        /// 1=会话推送
        /// 2=消息推送
        /// </summary>
        public int message_type { get; set; }
        public TData data { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public long timestamp { get; set; }
        /// <summary>
        /// 站点id
        /// 马来 lazada_my
        /// 菲律宾 lazada_ph
        /// 泰国 lazada_th
        /// 印尼 lazada_id
        /// 新加坡 lazada_sg
        /// 越南 lazada_vn
        /// </summary>
        public string site { get; set; }
    }
}
