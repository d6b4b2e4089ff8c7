using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Attributes;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 订单包装请求
    /// https://open.lazada.com/apps/doc/api?path=/orders/pack
    /// </summary>
    public class OrderPackRequestModel
    {
        /// <summary>
        /// 物流供应商
        /// </summary>
        [JsonProperty("shipping_provider")]
        public string ShippingProvider { get; set; }

        /// <summary>
        /// 物流类型
        /// </summary>
        [JsonProperty("delivery_type")]
        public ShipmentType DeliveryType { get; set; }

        /// <summary>
        /// 订单行ID 数组
        /// </summary>
        [JsonFormat]
        [JsonProperty("order_item_ids")]
        public long[] OrderItemIds { get; set; }
    }
}
