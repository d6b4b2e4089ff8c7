namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// Status change applied to several product ids at once.
    /// </summary>
    public class MiraviaSetStatusRequest
    {
        /// <summary>
        /// 渠道卖家Id，和chanel 渠道值一一对应 
        /// </summary>
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 多个商品
        /// </summary>
        public long[] product_ids { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string channel { get; set; }
    }
}
