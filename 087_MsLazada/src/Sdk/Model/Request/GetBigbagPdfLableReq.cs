/*
 * Request body whose properties map to camelCase JSON keys via JsonProperty, with UserInfo nesting
 * a BigBagUserInfo object. GetLazadaBigbagInfoReq and LazadaBigbagCancelReq derive from this class
 * and add nothing, so any property added here is sent by those requests too.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class GetBigbagPdfLableReq
    {
        /// <summary>
        /// 客户端类型
        /// </summary>
        [JsonProperty("client")]
        public string Client { get; set; }
        /// <summary>
        /// 封袋码
        /// </summary>
        [JsonProperty("orderCode")]
        public string OrderCode { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }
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
        /// 邮政号
        /// </summary>
        [JsonProperty("trackingNumber")]
        public string TrackingNumber { get; set; }
    }
}
