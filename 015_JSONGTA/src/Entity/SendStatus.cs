namespace JSON.GTA.Entity
{
    /// <summary>
    /// 站内信发送状态
    /// </summary>
    public enum SendStatus
    {
        /// <summary>
        /// 等待
        /// </summary>
        Wait,
        /// <summary>
        /// 发送中
        /// </summary>
        Sending,
        /// <summary>
        /// 发送成功
        /// </summary>
        Complete,
        /// <summary>
        /// 发送失败
        /// </summary>
        Error
    }
}
