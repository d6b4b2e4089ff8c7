namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// Base for price and stock updates; product_id is always sent.
    /// </summary>
    public class MiraviaQueryRequest
    {
        /// <summary>
        /// 渠道卖家Id
        /// </summary>
        public long channel_seller_id { get; set; }

        /// <summary>
        /// spu id
        /// </summary>
        public long product_id { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string channel { get; set; }

    }
}
