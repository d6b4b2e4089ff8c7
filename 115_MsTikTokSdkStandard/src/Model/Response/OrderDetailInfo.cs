using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.TikTok.Sdk.Standard.Model.Response
{
    /// <summary>
    /// Typed form of an order detail reply. Properties typed long, int, decimal or bool, and enums
    /// without the string converter, fall back to zero or false when the field is absent, so a zero
    /// here cannot be told apart from a missing value. The nullable timestamps and ExtStatus stay
    /// null when the reply omits them, which is how a missing SLA or unpaid order shows up.
    /// DeliveryOption alone carries StringEnumConverter, so it accepts the enum name as a JSON
    /// string as well as a number; OrderStatus uses the default enum handling and must match a
    /// defined name or number when read. Timestamps are Unix seconds, so 1700000000 is read as
    /// seconds, not milliseconds. The array properties stay null, not empty, when the field is
    /// missing, so callers check for null before looping.
    /// </summary>
    public class OrderDetailInfo
    {
        #region public - properties
        /// <summary>
        /// Order ID.
        /// </summary>
        [JsonProperty("order_id")]
        public string OrderId { get; set; }
        
        /// <summary>
        /// Order status.
        /// </summary>
        [JsonProperty("order_status")]
        public OrderStatusEnum OrderStatus { get; set; }
        
        /// <summary>
        /// Payment method.
        /// </summary>
        [JsonProperty("payment_method")]
        public string PaymentMethod { get; set; }
        
        /// <summary>
        /// Readable text for the payment method.
        /// </summary>
        [JsonProperty("payment_method_name")]
        public string PaymentMethodName { get; set; }
        
        /// <summary>
        /// Logic of the delivery service provider. <br />
        ///     Valid enums: <br />
        ///     1 - Delivery by the 3PL provider. If the warehouse is a 3PL warehouse, you need to pass the `recipient_address.region_code`. <br />
        ///     2 - Delivery by the seller's own fleet. <br />
        ///     3 - Delivery by the cross-border logistics partner.
        /// </summary>
        [JsonProperty("delivery_option")]
        [JsonConverter(typeof(StringEnumConverter))]
        public DeliveryOptionEnum DeliveryOption { get; set; }
        
        /// <summary>
        /// Readable text for the shipping provider. Language is based on the system language. <br />
        ///     Note: Applicable when delivery_option = 1.
        /// </summary>
        [JsonProperty("shipping_provider")]
        public string ShippingProvider { get; set; }
        
        /// <summary>
        /// Shipping Provider ID. <br />
        ///     Note: Applicable when delivery_option = 1.
        /// </summary>
        [JsonProperty("shipping_provider_id")]
        public string ShippingProviderId { get; set; }
        
        /// <summary>
        /// Order creation time. Unix timestamp, in seconds.
        /// </summary>
        [JsonProperty("create_time")]
        public long CreateTime { get; set; }
        
        /// <summary>
        /// Order paid time. Unix timestamp, in seconds.
        /// </summary>
        [JsonProperty("paid_time")]
        public long? PaidTime { get; set; }
        
        /// <summary>
        /// Buyer remarks. If no remarks were added by the buyer, the parameter will return "".
        /// </summary>
        [JsonProperty("buyer_message")]
        public string BuyerMessage { get; set; }
        
        /// <summary>
        /// Payment information.
        /// </summary>
        [JsonProperty("payment_info")]
        public DetailPaymentInfo PaymentInfo { get; set; }
        
        /// <summary>
        /// Recipient address.
        /// </summary>
        [JsonProperty("recipient_address")]
        public RecipientAddress RecipientAddress { get; set; }
        
        /// <summary>
        /// Order items contained in the order.
        /// </summary>
        [JsonProperty("item_list")]
        public SkuItemInfo[] ItemList { get; set; }
        
        /// <summary>
        /// The reason the order is cancelled. <br />
        ///     Enum range: "BUYER_CANCEL", "LOGISTICS_OUT_OF_DELIVERY_AREA", "OUT_OF_STOCK", "UNDELIVERABLE_AREA", "CONSIGNEE_REJECTION_OR_UNREACHABLE", "UNABLE_TO_SHIP", "SHIPPING_COST_INCREASE", "WRONG_ADDRESS_OR_SHIPPING_FEE", "SELLER_CANCEL_OTHER", "INCORRECT_SHIPPING_FEE", "BUYER_CANCEL_CHANGE_ADDRESS", "COD_NOT_SUPPORTED", "DUPLICATED_ORDER", "INVALID_QUANTITY", "INVALID_ADDRESS", "INVALID_PRODUCT_PRICE", "BUYER_CANCEL_CHANGE_ORDER_INFO", "SELLER_CANCEL_PUT_ON_HOLD", "ITEM_UNAVAILABLE_RESTOCK", "ITEM_UNAVAILABLE_DISCONTINUED", "BUYER_CANCEL_NEED_OTHER_DISCOUNT", "BUYER_CANCEL_NEED_OTHER_SHIPPING_METHOD", "DEAL_EXTERNALLY_WITH_SELLER", "BUYER_CANCEL_ORDERED_BY_MISTAKE", "BUYER_CANCEL_REORDER", "BUYER_CANCEL_SELLER_TAKES_TOO_LONG", "BUYER_CANCEL_PAYMENT_METHOD_ISSUES", "BUYER_CANCEL_CHANGE_PRODUCT", "BUYER_CANCEL_COD_NOT_WORKING", "BUYER_CANCEL_UNNEEDED_FOR_OTHER_REASONS", "INCORRECT_PRICING", "FORCE_FULFILLMENT_OUT_OF_STOCK", "BUYER_CANCEL_NEGOTIATE_WITH_SELLER", "BUYER_CANCEL_COUPON_ISSUE", "BUYER_CANCEL_SELLER_REQUEST", "BUYER_CANCEL_SELLER_LOW_RATING", "PAYMENT_REJECTED"
        /// </summary>
        [JsonProperty("cancel_reason")]
        public string CancelReason { get; set; }
        
        /// <summary>
        /// The person who cancelled the order. Enum: "system", "buyer", "seller".
        /// </summary>
        [JsonProperty("cancel_user")]
        public string CancelUser { get; set; }
        
        /// <summary>
        /// Order Extended Status. Enum: <br />
        ///     0 - No special status. <br />
        ///     100 - The COD order passed the COD order confirmation. <br />
        ///     101 - The COD order did not pass the COD order confirmation, and the system will automatically cancel it.
        /// </summary>
        [JsonProperty("ext_status")]
        public int? ExtStatus { get; set; }

        /// <summary>
        /// This parameter is deprecated. <br />
        ///     This parameter was previously used to check the old order status. We recommend using `order_status` instead. 
        /// </summary>
        [JsonProperty("order_status_old")]
        public string OrderStatusOld { get; set; }
        
        /// <summary>
        /// The order's waybill number. If there are no waybill number for this order. It will return "".
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
        
        /// <summary>
        /// The time when the order is ready to be shipped out. Unix Timestamp, in seconds.
        /// </summary>
        [JsonProperty("rts_time")]
        public long? RtsTime { get; set; }
        
        /// <summary>
        /// This is the SLA for when the package should be picked up. Should be taken into account when shipping orders out. Unix Timestamp, in seconds. <br />
        ///     Note: If the order does not contain this parameter it means there are no SLA.
        /// </summary>
        [JsonProperty("rts_sla")]
        public long? RtsSla { get; set; }
        
        /// <summary>
        /// The order creation-to-shipment deadline(for self-fulfillment orders and FBT+ orders only). Only applicable to sellers in ID. Unix timestamp, in seconds. <br />
        ///     Note: If the order does not contain this parameter it means there are no SLA.
        /// </summary>
        [JsonProperty("tts_sla")]
        public long? TtsSla { get; set; }
        
        /// <summary>
        /// The latest modify time of the order. Unix timestamp, in seconds.
        /// </summary>
        [JsonProperty("update_time")]
        public long UpdateTime { get; set; }
        
        /// <summary>
        /// Package information. This parameter may be returned only when the order is partially shipped or fully shipped.
        /// </summary>
        [JsonProperty("package_list")]
        public PackageInfo[] PackageList { get; set; }
        
        /// <summary>
        /// This parameter is deprecated. <br />
        ///     This parameter indicates whether the buyer has modified the recipient address.
        /// </summary>
        [JsonProperty("receiver_address_updated")]
        public int ReceiverAddressUpdated { get; set; }
        
        /// <summary>
        /// Buyer ID.
        /// </summary>
        [JsonProperty("buyer_uid")]
        public string BuyerUid { get; set; }
        
        /// <summary>
        /// This parameter is deprecated. <br />
        ///     Order split indicator. <br />
        ///     Mark: Split the order. <br />
        ///     Combine: Merge the order.
        /// </summary>
        [JsonProperty("split_or_combine_tag")]
        public string SplitOrCombineTag { get; set; }
        
        /// <summary>
        /// This parameter is deprecated. <br />
        ///     This parameter indicates the method of delivering the commodities.
        /// </summary>
        [JsonProperty("fulfillment_type")]
        public int FulfillmentType { get; set; }
        
        /// <summary>
        /// The seller message of the order. <br />
        ///     Note: Each SKU may have corresponding remarks. Please log in to Seller Center - Order page to view details.
        /// </summary>
        [JsonProperty("seller_note")]
        public string SellerNote { get; set; }
        
        /// <summary>
        /// SKU information in the order.
        /// </summary>
        [JsonProperty("order_line_list")]
        public OrderLineInfo[] OrderLineList { get; set; }
        #endregion
    }

    /// <summary>
    /// One order line, pairing a line ID with its SKU ID. Several lines can share one SKU ID when
    /// the quantity is split, so SkuId is not a unique key here.
    /// </summary>
    public class OrderLineInfo
    {
        #region public - properties
        /// <summary>
        /// Order line ID.
        /// </summary>
        [JsonProperty("order_line_id")]
        public string OrderLineId { get; set; }
        
        /// <summary>
        /// SKU ID.
        /// </summary>
        [JsonProperty("sku_id")]
        public string SkuId { get; set; }
        #endregion
    }

    /// <summary>
    /// One package of a shipped order; PackageList stays null until the order has shipped at least
    /// in part.
    /// </summary>
    public class PackageInfo
    {
        #region public - properties
        /// <summary>
        /// Package ID.
        /// </summary>
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        #endregion
    }

    /// <summary>
    /// One SKU of the order with its prices. All money fields are decimal, so amounts keep their
    /// exact cents, and an absent amount reads as 0. SkuDisplayStatus is an enum read by its number
    /// or name; a code outside the enum can still be stored as a number, but it matches no named
    /// member.
    /// </summary>
    public class SkuItemInfo
    {
        #region public - properties
        /// <summary>
        /// SKU ID.
        /// </summary>
        [JsonProperty("sku_id")]
        public string SkuId { get; set; }
        
        /// <summary>
        /// The product ID of this SKU.
        /// </summary>
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
        
        /// <summary>
        /// SKU name.
        /// </summary>
        [JsonProperty("sku_name")]
        public string SkuName { get; set; }
        
        /// <summary>
        /// SKU quantity.
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
        
        /// <summary>
        /// Seller SKU.
        /// </summary>
        [JsonProperty("seller_sku")]
        public string SellerSku { get; set; }
        
        /// <summary>
        /// Product name.
        /// </summary>
        [JsonProperty("product_name")]
        public string ProductName { get; set; }
        
        /// <summary>
        /// SKU picture URL.
        /// </summary>
        [JsonProperty("sku_image")]
        public string SkuImage { get; set; }
        
        /// <summary>
        /// The original product price.
        /// </summary>
        [JsonProperty("sku_original_price")]
        public decimal SkuOriginalPrice { get; set; }
        
        /// <summary>
        /// The product price after seller's discount.
        /// </summary>
        [JsonProperty("sku_sale_price")]
        public decimal SkuSalePrice { get; set; }
        
        /// <summary>
        /// The platform subsidy amount.
        /// </summary>
        [JsonProperty("sku_platform_discount")]
        public decimal SkuPlatformDiscount { get; set; }
        
        /// <summary>
        /// The seller discount amount.
        /// </summary>
        [JsonProperty("sku_seller_discount")]
        public decimal SkuSellerDiscount { get; set; }
        
        /// <summary>
        /// SKU extended status. Enum: <br />
        ///     0 - Normal. <br />
        ///     1 - Exchange in progress. <br />
        ///     2 - Returning in progress. <br />
        ///     3 - This item was exchanged due to quality issue. <br />
        ///     4 - Return completed.
        /// </summary>
        [JsonProperty("sku_ext_status")]
        public int SkuExtStatus { get; set; }
        
        /// <summary>
        /// The SKU's status on the new API. Enum: <br />
        ///     100 - Initial status. <br />
        ///     200 - Normal. <br />
        ///     601 - Canceled. <br />
        ///     608 - Replaced for quality issue. <br />
        ///     609 - Replaced for buyer's change of mind. <br />
        ///     633 - Refunded.
        /// </summary>
        [JsonProperty("sku_display_status")]
        public SkuDisplayStatusEnum SkuDisplayStatus { get; set; }
        
        /// <summary>
        /// The reason the SKU is cancelled. <br />
        ///     Enum range: <br />
        ///     SELLER_INITIATED_CANCELLATION <br />
        ///     UNDELIVERABLE_AREA <br />
        ///     LOGISTICS_OUT_OF_DELIVERY_AREA <br />
        ///     CONSIGNEE_REJECTION_OR_UNREACHABLE <br />
        ///     BUYER_CANCEL <br />
        ///     INCORRECT_PRICING <br />
        ///     PRICE_UPDATE_FAILED <br />
        ///     BUYER_CHANGE_OF_MIND <br />
        ///     SELLER_GO_OUT_OF_STOCK <br />
        ///     DEFECTIVE_PRODUCT <br />
        ///     WRONG_PRODUCT_SENT <br />
        ///     SUSPECTED_FRAUDULENT <br />
        ///     OTHER
        /// </summary>
        [JsonProperty("sku_cancel_reason")]
        public string SkuCancelReason { get; set; }
        
        /// <summary>
        /// The person who cancelled the SKU. Enum: "seller", "system", "buyer"
        /// </summary>
        [JsonProperty("sku_cancel_user")]
        public string SkuCancelUser { get; set; }
        
        /// <summary>
        /// The time when the SKU was shipped. <br />
        ///     Note: The system records the time when the buyer selects "Order received" in the order details.
        /// </summary>
        [JsonProperty("sku_rts_time")]
        public long? SkuRtsTime { get; set; }
        
        /// <summary>
        /// SKU type.
        /// </summary>
        [JsonProperty("sku_type")]
        public int SkuType { get; set; }
        
        /// <summary>
        /// The total platform subsidy amount of this SKU.
        /// </summary>
        [JsonProperty("sku_platform_discount_total")]
        public decimal SkuPlatformDiscountTotal { get; set; }
        
        /// <summary>
        /// Small order fee, small order fee exists in some regions.
        /// </summary>
        [JsonProperty("sku_small_order_fee")]
        public decimal SkuSmallOrderFee { get; set; }
        #endregion
    }   

    /// <summary>
    /// Recipient address as sent by the reply. Every field is a plain string, so empty text and a
    /// missing field both leave a value the caller must check; AddressLineList is null when absent.
    /// </summary>
    public class RecipientAddress
    {
        #region public - properties
        /// <summary>
        /// The recipient's full detailed shipping address.
        /// </summary>
        [JsonProperty("full_address")]
        public string FullAddress { get; set; }
        
        /// <summary>
        /// Country.
        /// </summary>
        [JsonProperty("region")]
        public string Region { get; set; }
        
        /// <summary>
        /// State.
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }
        
        /// <summary>
        /// City.
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }
        
        /// <summary>
        /// Village.
        /// </summary>
        [JsonProperty("district")]
        public string District { get; set; }
        
        /// <summary>
        /// Neighborhood.
        /// </summary>
        [JsonProperty("town")]
        public string Town { get; set; }
        
        /// <summary>
        /// Recipient's phone number.
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }
        
        /// <summary>
        /// Recipient's name. <br />
        ///     Note: After the order is paid, the name will be shown as-is when placing the order. If the buyer later changes their name,  the delivery service may update the name according to the change.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// ZIP code.
        /// </summary>
        [JsonProperty("zipcode")]
        public string ZipCode { get; set; }
        
        /// <summary>
        /// Address 1 / Address 2 / Address 3 / Address 4.
        /// </summary>
        [JsonProperty("address_line_list")]
        public string[] AddressLineList { get; set; }
        
        /// <summary>
        /// Region code. If not, return empty string.
        /// </summary>
        [JsonProperty("region_code")]
        public string RegionCode { get; set; }
        #endregion
    }

    /// <summary>
    /// Order level money totals, all decimal so sums keep exact cents. A missing amount reads as 0,
    /// not null, so a zero discount and an omitted discount look the same.
    /// </summary>
    public class DetailPaymentInfo
    {
        #region public - properties
        /// <summary>
        /// Payment currency.
        /// </summary>
        [JsonProperty("currency")]
        public string Currency { get; set; }
        
        /// <summary>
        /// The product subtotal.
        /// </summary>
        [JsonProperty("sub_total")]
        public decimal SubTotal { get; set; }
        
        /// <summary>
        /// Shipping fee.
        /// </summary>
        [JsonProperty("shipping_fee")]
        public decimal ShippingFee { get; set; }
        
        /// <summary>
        /// The seller's total discount amount of this order.
        /// </summary>
        [JsonProperty("seller_discount")]
        public decimal SellerDiscount { get; set; }
        
        /// <summary>
        /// The platform subsidy amount.
        /// </summary>
        [JsonProperty("platform_discount")]
        public decimal PlatformDiscount { get; set; }
        
        /// <summary>
        /// Total order amount.
        /// </summary>
        [JsonProperty("total_amount")]
        public decimal TotalAmount { get; set; }
        
        /// <summary>
        /// Total original product price.
        /// </summary>
        [JsonProperty("original_total_product_price")]
        public decimal OriginalTotalProductPrice { get; set; }
        
        /// <summary>
        /// Original shipping fee.
        /// </summary>
        [JsonProperty("original_shipping_fee")]
        public decimal OriginalShippingFee { get; set; }
        
        /// <summary>
        /// Shipping fee seller discount amount.
        /// </summary>
        [JsonProperty("shipping_fee_seller_discount")]
        public decimal ShippingFeeSellerDiscount { get; set; }
        
        /// <summary>
        /// Shipping fee platform subsidy amount.
        /// </summary>
        [JsonProperty("shipping_fee_platform_discount")]
        public decimal ShippingFeePlatformDiscount { get; set; }
        
        /// <summary>
        /// Tax.
        /// </summary>
        [JsonProperty("taxes")]
        public decimal Taxes { get; set; }
        
        /// <summary>
        /// Small order fee, small order fee exists in some regions.
        /// </summary>
        [JsonProperty("small_order_fee")]
        public decimal SmallOrderFee { get; set; }
        #endregion
    }    
}
