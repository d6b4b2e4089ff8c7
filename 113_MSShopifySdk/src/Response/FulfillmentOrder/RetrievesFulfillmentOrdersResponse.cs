/*
 * Maps fulfillment order replies. One type reads the list form under fulfillment_orders and the
 * other reads the single form under fulfillment_order, and both use the same order shape with its
 * line items. Both derive from BeseResponse.
 */
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Response.FulfillmentOrder
{
    /// <summary>
    /// One fulfillment order, tied to its shop and order ids.
    /// </summary>
    public class RetrievesFulfillmentOrder
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("shop_id")]
        public long ShopId { get; set; }

        /// <summary>
        ///     订单编号
        /// </summary>
        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        [JsonProperty("line_items")]
        public RetrievesFulfillmentOrderLineItems[] LineItems { get; set; }
    }

    /// <summary>
    /// Each line records how many units remain to fulfil (Quantity) and how many can be fulfilled
    /// now (FulfillableQuantity). Id is this fulfillment order line's own id, while LineItemId
    /// points at the order line. InventoryItemId and VariantId are nullable, so a missing or null
    /// JSON value stays null rather than 0.
    /// </summary>
    public class RetrievesFulfillmentOrderLineItems
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        ///     Fulfillment_order编号
        /// </summary>
        [JsonProperty("fulfillment_order_id")]
        public long FulfillmentOrderId { get; set; }

        [JsonProperty("shop_id")]
        public long ShopId { get; set; }

        /// <summary>
        ///     LineItemId编号
        /// </summary>
        [JsonProperty("line_item_id")]
        public long LineItemId { get; set; }

        /// <summary>
        ///     产品库存编号
        /// </summary>
        [JsonProperty("inventory_item_id")]
        public long? InventoryItemId { get; set; }

        /// <summary>
        ///     Variant编号
        /// </summary>
        [JsonProperty("variant_id")]
        public long? VariantId { get; set; }

        /// <summary>
        ///     待履行数量
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        /// <summary>
        ///     可履行数量
        /// </summary>
        [JsonProperty("fulfillable_quantity")]
        public int FulfillableQuantity { get; set; }
    }

    public class RetrievesFulfillmentOrdersResponse : BeseResponse
    {
        [JsonProperty("fulfillment_orders")]
        public RetrievesFulfillmentOrder[] FulfillmentOrders { get; set; }
    }

    public class RetrievesFulfillmentOrderResponse : BeseResponse
    {
        [JsonProperty("fulfillment_order")]
        public RetrievesFulfillmentOrder FulfillmentOrder { get; set; }
    }
}
