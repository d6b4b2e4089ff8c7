using MS.Arise.SDK.Product;

namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 商品修改请求参数
    /// </summary>
    public class AriseUpdateRequest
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
        /// 渠道
        /// </summary>
        public string channel
        {
            get;
            set;
        }
        /// <summary>
        /// product
        /// </summary>
        public AriseProductInfo product
        {
            get;
            set;
        }
    }
}
