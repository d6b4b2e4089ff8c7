namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 商品信息查询请求参数
    /// </summary>
    public class AriseQueryRequest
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
        /// 商品ID
        /// </summary>
        public long product_id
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
