namespace JSON.Libraries.Socket.Core.Message
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Values travel as numbers in the JSON payload, so existing numbers must stay unchanged.
        /// </summary>
        UnKnown = 0,
        /// <summary>
        /// 健康检测
        /// </summary>
        HealthCheck = 1,
        /// <summary>
        /// 事项通知
        /// </summary>
        Notify = 2,
        /// <summary>
        /// 消息确认
        /// </summary>
        Confirm = 3,

        /// <summary>
        /// 邮件警告
        /// </summary>
        Warn = 4,

        /// <summary>
        /// 配置
        /// </summary>
        Config = 5
    }
}
