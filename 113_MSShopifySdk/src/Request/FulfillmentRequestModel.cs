/*
 * Builds the JSON body for a fulfillment posted against an order id. It carries the shipment
 * tracking url, carrier and number, and the order line items and quantities that the fulfillment
 * covers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MS.Shopify.Sdk.Request
{
    public class FulfillmentRequestModel
    {
        /// <summary>
        /// 订单Id
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; }
        /// <summary>
        /// 货运追踪Url
        /// </summary>
        [JsonProperty("tracking_url")]
        public string TrackingUrl { get; set; }
        /// <summary>
        /// 货运物流公司
        /// </summary>
        [JsonProperty("tracking_company")]
        public string TrackingCompany { get; set; }
        /// <summary>
        /// 货运追踪号码
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
        /// <summary>
        /// 列表
        /// </summary>
        [JsonProperty("line_items")]
        public List<LineItemRequestModel> LineItems { get; set; }
    }

    /// <summary>
    /// Unlike the fulfillment-order request, these lines reference the order's own line items
    /// directly, by id and quantity, with no fulfillment order in between.
    /// </summary>
    public class LineItemRequestModel
    {
        /// <summary>
        /// 订单明细Id（与订单接口line_items的id）
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
    }
}
