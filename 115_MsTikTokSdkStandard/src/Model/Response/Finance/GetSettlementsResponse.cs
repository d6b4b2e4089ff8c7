/*
 * Models a paged settlement response and the amount breakdown it shares with the per-order
 * settlement response. GetSettlementsResponse wraps an array of SettlementListItem along with the
 * more flag and next_cursor. Each item names an order, adjustment or related order and a SKU, and
 * points to one SettlementInfo. SettlementInfo is a flat set of decimal amounts plus a currency
 * and a settlement time.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Finance
{
    public class GetSettlementsResponse
    {
        /// <summary>
        /// A plain bool, so an absent more key reads as false.
        /// </summary>
        [JsonProperty("more")]
        public bool More { get; set; }
        [JsonProperty("next_cursor")]
        public string NextCursor { get; set; }
        [JsonProperty("settlement_list")]
        public SettlementListItem[] SettlementList { get; set; }
    }
    /// <summary>
    /// order_id, adjustment_id and related_order_id sit side by side as strings, and any of them is
    /// null when its key is missing.
    /// </summary>
    public class SettlementListItem
    {
        [JsonProperty("unique_key")]
        public long UniqueKey { get; set; }
        [JsonProperty("order_id")]
        public string OrderId { get; set; }
        [JsonProperty("adjustment_id")]
        public string AdjustmentId { get; set; }
        [JsonProperty("related_order_id")]
        public string RelatedOrderId { get; set; }
        [JsonProperty("sku_id")]
        public string SkuId { get; set; }
        [JsonProperty("sku_name")]
        public string SkuName { get; set; }
        [JsonProperty("product_name")]
        public string ProductName { get; set; }
        [JsonProperty("settlement_info")]
        public SettlementInfo SettlementInfo { get; set; }
    }

    /// <summary>
    /// Every amount is a non-nullable decimal, so a missing key leaves 0 and cannot be told apart
    /// from a real zero; decimal keeps exact base-10 values such as 12.34.
    /// </summary>
    public class SettlementInfo
    {
        [JsonProperty("settlement_time")]
        public int SettlementTime { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("user_pay")]
        public decimal UserPay { get; set; }
        [JsonProperty("platform_promotion")]
        public decimal PlatformPromotion { get; set; }
        [JsonProperty("shipping_fee_subsidy")]
        public decimal ShippingFeeSubsidy { get; set; }
        [JsonProperty("refund")]
        public decimal Refund { get; set; }
        [JsonProperty("payment_fee")]
        public decimal PaymentFee { get; set; }
        [JsonProperty("platform_commission")]
        public decimal PlatformCommission { get; set; }
        [JsonProperty("flat_fee")]
        public decimal FlatFee { get; set; }
        [JsonProperty("sales_fee")]
        public decimal SalesFee { get; set; }
        [JsonProperty("affiliate_commission")]
        public decimal AffiliateCommission { get; set; }
        [JsonProperty("vat")]
        public decimal Vat { get; set; }
        [JsonProperty("shipping_fee")]
        public decimal ShippingFee { get; set; }
        [JsonProperty("small_order_fee")]
        public decimal SmallOrderFee { get; set; }
        [JsonProperty("affiliate_partner_commission")]
        public decimal AffiliatePartnerCommission { get; set; }
        [JsonProperty("seller_reason_fund_deduction")]
        public decimal SellerReasonFundDeduction { get; set; }
        [JsonProperty("shipping_fee_adjustment")]
        public decimal ShippingFeeAdjustment { get; set; }
        [JsonProperty("charge_back")]
        public decimal ChargeBack { get; set; }
        [JsonProperty("customer_service_compensation")]
        public decimal CustomerServiceCompensation { get; set; }
        [JsonProperty("promotion_adjustment")]
        public decimal PromotionAdjustment { get; set; }
        [JsonProperty("other_adjustment")]
        public decimal OtherAdjustment { get; set; }
        /// <summary>
        /// Read as its own field; nothing here computes it from the other amounts.
        /// </summary>
        [JsonProperty("settlement_amount")]
        public decimal SettlementAmount { get; set; }
        [JsonProperty("transaction_fee")]
        public decimal TransactionFee { get; set; }
        [JsonProperty("subtotal_after_seller_discounts")]
        public decimal SubtotalAfterSellerDiscounts { get; set; }
        [JsonProperty("refund_subtotal_after_seller_discounts")]
        public decimal RefundSubtotalAfterSellerDiscounts { get; set; }
    }
}
