/*
 * Maps a pack reply as a list of orders, each holding per-item results with a message, error code,
 * tracking number, shipment provider, package id and retry flag. Each item is read on its own, so
 * one order can hold items with error codes next to items with tracking data. A missing retry key
 * reads as false and a missing id reads as 0.
 */
using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;

namespace Ms.Lazada.Sdk.Model.Response.OrderFulfilment
{
    public class OrderFulfillPackRes
    {
        [JsonProperty("pack_order_list")]
        public OrderFulfillPackOrderList[] PackOrderList { get; set; }
    }

    public class OrderFulfillPackOrderList
    {
        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        [JsonProperty("order_item_list")]
        public OrderFulfillPackOrderItemList[] OrderItemList { get; set; }

    }

    public class OrderFulfillPackOrderItemList
    {
        [JsonProperty("order_item_id")]
        public long OrderItemId { get; set; }
        [JsonProperty("msg")]
        public string Msg { get; set; }
        [JsonProperty("item_err_code")]
        public string ItemErrCode { get; set; }
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
        [JsonProperty("shipment_provider")]
        public string ShipmentProvider { get; set; }
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        [JsonProperty("retry")]
        public bool Retry { get; set; }
    }
}
