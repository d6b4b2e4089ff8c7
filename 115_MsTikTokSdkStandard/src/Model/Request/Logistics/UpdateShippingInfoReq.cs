/*
 * Request body that names an order and gives it a tracking number and a provider id, all strings
 * mapped to snake_case JSON keys.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Logistics
{
    public class UpdateShippingInfoReq
    {
        /// <summary>
        /// 订单id
        /// </summary>
        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        /// <summary>
        /// 快递单号
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

        /// <summary>
        /// 物流公司id
        /// </summary>
        [JsonProperty("provider_id")]
        public string ProviderId { get; set; }
    }
}
