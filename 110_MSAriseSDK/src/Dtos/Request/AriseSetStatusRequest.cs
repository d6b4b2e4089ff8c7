namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 批量上下线参数
    /// </summary>
    public class AriseSetStatusRequest
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long channel_seller_id
        {
            get;
            set;
        }
        /// <summary>
        /// 商品ID列表
        /// </summary>
        public long[] product_ids
        {
            get;
            set;
        }
        /// <summary>
        /// 渠道
        /// </summary>
        public string channel
        {
            get;
            set;
        }
    }
}
