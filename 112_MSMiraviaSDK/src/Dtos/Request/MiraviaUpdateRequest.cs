using MS.Miravia.SDK.Product;

namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// Carries one full product.
    /// </summary>
    public class MiraviaUpdateRequest
    {
        /// <summary>
        /// 渠道卖家Id
        /// </summary>
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 渠道编码（与accessToken相关）
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 单个商品
        /// </summary>
        public MiraviaProductInfo product { get; set; }
    }
}
