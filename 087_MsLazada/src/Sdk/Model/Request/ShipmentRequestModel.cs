using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Attributes;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 准备发货
    /// https://open.lazada.com/doc/api.htm?spm=a2o9m.11193535.0.0.571b1be7jz15tq&apiId=704&docId=24501&docType=2#/?cat=183&doc=25186
    /// </summary>
    public class ShipmentRequestModel
    {
        /// <summary>
        /// 订单物流类型: dropshipping,cross_border,pickup
        /// </summary>
        [JsonProperty("delivery_type")]
        public ShipmentType DeliveryType { get; set; }

        /// <summary>
        /// 订单行数组
        /// </summary>
        [JsonFormat]
        [JsonProperty("order_item_ids")]
        public long[] OrderItemIds { get; set; }

        /// <summary>
        /// 物流商
        /// </summary>
        [JsonProperty("shipment_provider")]
        public string ShipmentProvider { get; set; }

        /// <summary>
        /// 物流运单号
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

    }
}
