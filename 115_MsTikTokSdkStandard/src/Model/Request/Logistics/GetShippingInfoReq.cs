/*
 * Request body naming one order by order_id, with an app_key value beside it; both are strings
 * serialized by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Logistics
{
    public class GetShippingInfoReq
    {
        /// <summary>
        /// 订单id
        /// </summary>
        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        /// <summary>
        /// 请求参数校验
        /// </summary>
        [JsonProperty("app_key")]
        public string AppKey { get; set; }

    }
}
