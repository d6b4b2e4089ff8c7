namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// CamelCase form of LazadaMessageResponse; map from_user_id to fromAccountId. The type codes
    /// are kept as plain ints, so values outside the listed ranges pass through unchanged. sellerId
    /// and timestamp match fields of LazadaPushResponseBase, not of the message payload.
    /// </summary>
    public class LazadaMessage
    {
        /// <summary>
        /// id and memberId have no counterpart in LazadaMessageResponse, so a field-by-field copy
        /// from it leaves both at 0.
        /// </summary>
        public long id { get; set; }
        public int memberId { get; set; }
        /// <summary>
        /// 卖家sellerId
        /// </summary>
        public string sellerId { get; set; }
        /// <summary>
        /// 会话ID
        /// </summary>
        public string sessionId { get; set; }
        /// <summary>
        /// 消息ID
        /// </summary>
        public string messageId { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 发件人userid
        /// </summary>
        public string fromAccountId { get; set; }
        /// <summary>
        /// 发件人账户类型
        /// <value>1=买家、2=卖家、3=客服/系统、4=系统</value>
        /// </summary>
        public int fromAccountType { get; set; }
        /// <summary>
        /// 发送时间
        /// 时间戳
        /// </summary>
        public long sendTime { get; set; }
        /// <summary>
        /// 0 默认
        /// 1 预设
        /// 2 快捷回复消息
        /// </summary>
        public int templateId { get; set; }
        /// <summary>
        /// 收件人userid
        /// </summary>
        public string toAccountId { get; set; }
        /// <summary>
        /// 收件人账户类型
        /// <value>1=买家、2=卖家、3=客服/系统、4=系统</value>
        /// </summary>
        public int toAccountType { get; set; }
        /// <summary>
        /// 消息类型
        /// 1=文本消息
        /// 2=图片
        /// 3=订单卡片
        /// 4=商品卡片
        /// 5=文件
        /// 6=语音
        /// 7=视频
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 站点id 示例：lazada_my
        /// </summary>
        public string siteId { get; set; }
        /// <summary>
        /// 解码后message内容，消息内容过滤 敏感词过滤
        /// Base64解码
        /// </summary>
        public string processMsg { get; set; }
        /// <summary>
        /// 是否为自动消息
        /// true：自动消息
        /// false：非自动消息
        /// </summary>
        public bool autoReply { get; set; }
        /// <summary>
        /// 消息状态
        /// 1=正常
        /// 2=已撤回
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public long timestamp { get; set; }
    }
}
