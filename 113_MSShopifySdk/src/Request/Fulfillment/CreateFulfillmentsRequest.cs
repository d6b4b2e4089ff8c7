/*
 * Builds the JSON body for creating a fulfillment from fulfillment orders. It holds an optional
 * message, a notify flag and tracking details, plus the fulfillment order ids with the line items
 * and quantities to fulfil. JsonProperty names map the PascalCase properties to snake_case keys.
 */
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request.Fulfillment
{
    /// <summary>
    /// 创建履行
    /// </summary>
    public class CreateFulfillmentsRequest
    {
        /// <summary>
        ///  可选的
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// 如果是，为收件箱通知客户
        /// </summary>
        [JsonProperty("notify_customer")]
        public bool? NotifyCustomer { get ; set ; }
        /// <summary>
        /// Tracking details are nested under tracking_info; with default Newtonsoft settings, a
        /// null TrackingInfo is written as null.
        /// </summary>
        [JsonProperty("tracking_info")]
        public TrackingInfo TrackingInfo { get ; set ; }
        /// <summary>
        /// Lists the fulfillment orders to draw from, each with its own line items.
        /// </summary>
        [JsonProperty("line_items_by_fulfillment_order")]
        public LineItemsByFulfillmentOrder[] LineItemsByFulfillmentOrder { get ; set ; }
    }

    public class TrackingInfo
    {
        /// <summary>
        /// 可选的
        /// </summary>
        [JsonProperty("company")]
        public string Company { get ; set ; }

        /// <summary>
        /// 可选的
        /// </summary>
        [JsonProperty("number")]
        public string Number { get ; set ; }

        /// <summary>
        /// 可选的
        /// </summary>
        [JsonProperty("url")]
        public string Url { get ; set ; }
    }

    public class LineItemsByFulfillmentOrder
    {
        /// <summary>
        /// 必须
        /// </summary>
        [JsonProperty("fulfillment_order_id")]
        public long FulfillmentOrderId { get ; set ; }

        /// <summary>
        /// 缺少 fulfillment_order_line_items 在履行中包含所有行项目和剩余数量的属性。必须
        /// </summary>
        [JsonProperty("fulfillment_order_line_items")]
        public FulfillmentOrderLineItems[] FulfillmentOrderLineItems { get ; set ; }
    }

    /// <summary>
    /// One line of a fulfillment order and the quantity of it to include in this fulfillment.
    /// </summary>
    public class FulfillmentOrderLineItems
    {
        /// <summary>
        /// 必须
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// 必须
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }

    }
}
