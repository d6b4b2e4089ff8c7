namespace Ms.Lazada.Sdk.Model.Request
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// 卖家账号绑定请求
    /// </summary>
    public class LazadaSellerAccountBindReq
    {
        /// <summary>
        /// 员工
        /// </summary>
        [JsonProperty("userInfo")]
        public BigBagUserInfo UserInfo { get; set; }
        /// <summary>
        /// 客户端类型
        /// </summary>
        [JsonProperty("client")]
        public string Client { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// 卖家信息
        /// </summary>
        [JsonProperty("sellerList")]
        public SellerInfo[] SellerList { get; set; }
        /// <summary>
        /// 区域设置信息
        /// </summary>
        [JsonProperty("locale")]
        public string Locale { get; set; }
    }
    /// <summary>
    /// 卖家
    /// </summary>
    public class SellerInfo
    {
        /// <summary>
        /// 国家
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; set; }
        /// <summary>
        /// 卖家ID
        /// </summary>
        [JsonProperty("sellerId")]
        public string SellerId { get; set; }
        /// <summary>
        /// 卖家短号
        /// </summary>
        [JsonProperty("shortCode")]
        public string ShortCode { get; set; }
        /// <summary>
        /// 卖家名称
        /// </summary>
        [JsonProperty("sellerName")]
        public string SellerName { get; set; }
    }
}
