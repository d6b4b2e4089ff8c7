using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// Carries both OrderCodeList and a single OrderCode, each a bag code under its own JSON key.
    /// Weight is a string total for all bags, read with WeightUnit. No number parsing happens here.
    /// </summary>
    public class LazadaBigbagUpdateReq
    {
        /// <summary>
        /// 客户端类型
        /// </summary>
        [JsonProperty("client")]
        public string Client { get; set; }
        /// <summary>
        /// 封袋码
        /// </summary>
        [JsonProperty("orderCodeList")]
        public string[] OrderCodeList { get; set; }
        /// <summary>
        /// 所有袋子的总重量
        /// </summary>
        [JsonProperty("weight")]
        public string Weight { get; set; }
        /// <summary>
        /// 区域设置信息
        /// </summary>
        [JsonProperty("locale")]
        public string Locale { get; set; }
        /// <summary>
        /// 员工
        /// </summary>
        [JsonProperty("userInfo")]
        public BigBagUserInfo UserInfo { get; set; }
        /// <summary>
        /// 封袋码
        /// </summary>
        [JsonProperty("orderCode")]
        public string OrderCode { get; set; }
        /// <summary>
        /// 邮政号
        /// </summary>
        [JsonProperty("trackingNumber")]
        public string TrackingNumber { get; set; }
        /// <summary>
        /// 重量单位
        /// </summary>
        [JsonProperty("weightUnit")]
        public string WeightUnit { get; set; }
    }
}
