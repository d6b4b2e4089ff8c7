namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// Snake-case names match the keys of the pushed message payload, so renaming a property stops
    /// it from being filled. LazadaMessage holds the same fields in camelCase, except that
    /// from_user_id there is fromAccountId. It also adds id, memberId, sellerId and timestamp. The
    /// account type codes here count 1 as buyer, the reverse of the session payloads.
    /// </summary>
    public class LazadaMessageResponse
    {
        /// <summary>
        /// 会话id
        /// </summary>
        public string session_id { get; set; }
        /// <summary>
        /// 消息id 用于消息去重
        /// </summary>
        public string message_id { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 发件人userid
        /// </summary>
        public string from_user_id { get; set; }
        /// <summary>
        ///发件人账户类型
        ///1=买家
        ///2=卖家
        ///3=客服/系统小二
        ///4=系统
        /// </summary>
        public int from_account_type { get; set; }
        /// <summary>
        /// 发送时间
        /// 时间戳
        /// </summary>
        public long send_time { get; set; }
        /// <summary>
        /// 0 默认
        /// 1 预设
        /// 2 快捷回复消息
        /// </summary>
        public int template_id { get; set; }
        /// <summary>
        /// 收件人userid
        /// </summary>
        public string to_account_id { get; set; }
        /// <summary>
        /// 收件人账户类型
        /// 1=买家
        /// 2=卖家
        /// 3=客服/系统小二
        /// 4=系统
        /// </summary>
        public int to_account_type { get; set; }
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
        public string site_id { get; set; }
        /// <summary>
        /// 解码后message内容，消息内容过滤 敏感词过滤
        /// Base64解码
        /// </summary>
        public string process_msg { get; set; }
        /// <summary>
        /// 是否为自动消息
        /// true：自动消息
        /// false：非自动消息
        /// </summary>
        public bool auto_reply { get; set; }
        /// <summary>
        /// 消息状态
        /// 1=正常
        /// 2=已撤回
        /// </summary>
        public int status { get; set; }
    }
}
