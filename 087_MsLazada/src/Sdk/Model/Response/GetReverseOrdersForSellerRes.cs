/*
 * Newtonsoft.Json shape of a page of a seller's reverse orders: total, page number, page size and
 * success sit beside an array of orders, each order holds its lines, and each line carries its
 * buyer, product, refund, reason, statuses and timestamps. The nesting mirrors the single-order
 * detail model, but several keys differ, so the two are not interchangeable.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetReverseOrdersForSellerRes
    {
        [JsonProperty("total")]
        public int Total { get; set; }
        /// <summary>
        /// Null when the reply has no items key; an empty JSON array gives an empty array.
        /// </summary>
        [JsonProperty("items")]
        public GetReverseOrderDetailItem[] Items { get; set; }
        [JsonProperty("page_no")]
        public int PageNo { get; set; }
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
    }

    /// <summary>
    /// 退货详情
    /// </summary>
    public class GetReverseOrderDetailItem
    {
        [JsonProperty("reverse_order_id")]
        public long ReverseOrderId { get; set; }

        [JsonProperty("trade_order_id")]
        public long TradeOrderId { get; set; }

        [JsonProperty("request_type")]
        public RequestTypeEnum RequestType { get; set; }

        [JsonProperty("shipping_type")]
        public string ShippingType { get; set; }

        [JsonProperty("is_rtm")]
        public bool IsRtm { get; set; }

        /// <summary>
        /// Read from reverse_order_lines; the detail model's line list has no JsonProperty and
        /// binds by its own property name instead.
        /// </summary>
        [JsonProperty("reverse_order_lines")]
        public List<ReverseOrderLineModel> ReverseOrderLines { get; set; }
    }
    /// <summary>
    /// 退货详情中的行项目
    /// </summary>
    public class ReverseOrderLineModel
    {
        [JsonProperty("reverse_order_line_id")]
        public long ReverseOrderLineId { get; set; }

        [JsonProperty("trade_order_line_id")]
        public long TradeOrderLineId { get; set; }

        /// <summary>
        /// The buyer's id is read from buyer_id here, not user_id as in the detail model.
        /// </summary>
        [JsonProperty("buyer")]
        public ReverseOrderBuyerInfo Buyer { get; set; }

        [JsonProperty("reverse_status")]
        public string ReverseStatus { get; set; }

        /// <summary>
        /// Read from product with a product_sku id, where the detail model uses productDto and sku.
        /// </summary>
        [JsonProperty("product")]
        public ProductModel Product { get; set; }

        [JsonProperty("is_need_refund")]
        public bool IsNeedRefund { get; set; }

        [JsonProperty("ofc_status")]
        public string OfcStatus { get; set; }

        /// <summary>
        /// Timestamps are raw long values; reading them as dates is left to callers.
        /// </summary>
        [JsonProperty("trade_order_gmt_create")]
        public long TradeOrderGmtCreate { get; set; }

        /// <summary>
        /// Decimal keeps the amount exact; a missing key gives 0.
        /// </summary>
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

    /// <summary>
    /// 退货详情中的行项目种的商品信息
    /// </summary>
    public class ProductModel
    {
        [JsonProperty("product_id")]
        public long ProductId { get; set; }

        /// <summary>
        /// Typed long, so a non-numeric SKU makes deserialization throw.
        /// </summary>
        [JsonProperty("product_sku")]
        public long ProductSku { get; set; }
    }

    /// <summary>
    /// 买家信息
    /// </summary>
    public class ReverseOrderBuyerInfo
    {
        /// <summary>
        /// 买家userId
        /// </summary>
        [JsonProperty("buyer_id")]
        public long BuyerId { get; set; }

    }
}
