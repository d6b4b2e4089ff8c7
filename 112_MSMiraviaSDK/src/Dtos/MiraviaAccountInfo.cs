namespace MS.Miravia.SDK.Dtos
{
    /// <summary>
    /// 授权账户
    /// </summary>
    public class MiraviaAccountInfo
    {
        /// <summary>
        /// 授权access_token
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// 渠道 AliExpress/miravia
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// 渠道卖家ID
        /// </summary>
        public long ChannelSellerId { get; set; }
    }
}
