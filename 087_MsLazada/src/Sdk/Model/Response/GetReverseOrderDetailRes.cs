/*
 * Newtonsoft.Json shape of one reverse order's detail: order-level ids, request type, shipping
 * type and a return flag, then a list of lines, each tying a trade order line to its buyer,
 * product, refund amount, reason, statuses and timestamps.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetReverseOrderDetailRes
    {
        [JsonProperty("reverse_order_id")]
        public long ReverseOrderId { get; set; }

        [JsonProperty("trade_order_id")]
        public long TradeOrderId { get; set; }

        /// <summary>
        /// No converter attribute, so Newtonsoft.Json reads this enum from its number or from a
        /// name that matches a member; any other string throws.
        /// </summary>
        [JsonProperty("request_type")]
        public RequestTypeEnum RequestType { get; set; }

        [JsonProperty("shipping_type")]
        public string ShippingType { get; set; }

        [JsonProperty("is_rtm")]
        public bool IsRtm { get; set; }
        /// <summary>
        /// Has no JsonProperty, so it binds to a key named like the property, matched without
        /// regard to case.
        /// </summary>
        public System.Collections.Generic.List<ReverseOrderLineDto> ReverseOrderLineDTOList { get; set; }
    }

    public class ReverseOrderLineDto
    {
        [JsonProperty("reverse_order_line_id")]
        public long ReverseOrderLineId { get; set; }

        [JsonProperty("trade_order_line_id")]
        public long TradeOrderLineId { get; set; }

        [JsonProperty("buyer")]
        public ReverseOrderBuyer Buyer { get; set; }

        [JsonProperty("reverse_status")]
        public string ReverseStatus { get; set; }

        /// <summary>
        /// Read from productDto, while the seller list model reads product.
        /// </summary>
        [JsonProperty("productDto")]
        public ProductDto Product { get; set; }

        [JsonProperty("is_need_refund")]
        public bool IsNeedRefund { get; set; }

        [JsonProperty("ofc_status")]
        public string OfcStatus { get; set; }

        /// <summary>
        /// Times are raw long values and are not converted to dates here.
        /// </summary>
        [JsonProperty("trade_order_gmt_create")]
        public long TradeOrderGmtCreate { get; set; }

        [JsonProperty("refund_amount")]
        public decimal RefundAmount { get; set; }

        [JsonProperty("reason_text")]
        public string ReasonText { get; set; }

        [JsonProperty("reason_code")]
        public long ReasonCode { get; set; }

        [JsonProperty("refund_payment_method")]
        public string RefundPaymentMethod { get; set; }

        [JsonProperty("whqc_decision")]
        public string WhqcDecision { get; set; }

        [JsonProperty("return_order_line_gmt_create")]
        public long ReturnOrderLineGmtCreate { get; set; }

        [JsonProperty("return_order_line_gmt_modified")]
        public long ReturnOrderLineGmtModified { get; set; }

        [JsonProperty("is_dispute")]
        public bool IsDispute { get; set; }

        [JsonProperty("seller_sku_id")]
        public string SellerSkuId { get; set; }

        [JsonProperty("item_unit_price")]
        public decimal ItemUnitPrice { get; set; }

        [JsonProperty("platform_sku_id")]
        public string PlatformSkuId { get; set; }
    }

    public class ProductDto
    {
        [JsonProperty("product_id")]
        public long ProductId { get; set; }

        /// <summary>
        /// The sku key is typed long, so a non-numeric value makes deserialization throw.
        /// </summary>
        [JsonProperty("sku")]
        public long ProductSku { get; set; }
    }

    public class ReverseOrderBuyer
    {
        /// <summary>
        /// Read from user_id, whereas the seller list model reads buyer_id.
        /// </summary>
        [JsonProperty("user_id")]
        public long UserId { get; set; }
    }
}
