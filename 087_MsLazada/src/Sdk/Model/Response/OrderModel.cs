/*
 * Maps order-related replies to C# types through Newtonsoft attributes: order lists with billing
 * and shipping addresses, per-order item lines, pack and shipment results, shipment providers,
 * return updates, seller data and bag-number upload replies. Nesting follows the payload:
 * OrderResponseModel holds OrderModel entries with two AddressModel values,
 * OrdersItemsResponseModel groups OrderItemsResponseModel lines per order, and OrderPackModel
 * extends ShipmentModel with tracking data. Status values are mapped by member name, through
 * StringEnumConverter on item lines and StatusArrayEnumConverter on the order-level array. Apart
 * from that converter, every member is a plain property that the serializer fills and writes.
 */
using Ms.Lazada.Sdk.Model.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace Ms.Lazada.Sdk.Model.Response
{
    /// <summary>
    /// One order line. Money fields are nullable decimals, so an absent or null amount stays null
    /// instead of becoming 0. The long and int fields read 0 when their key is absent, and
    /// Newtonsoft throws if the JSON holds null for them.
    /// </summary>
    public class OrderItemsResponseModel
    {
        [JsonProperty("paid_price")]
        public decimal? PaidPrice { get; set; }

        [JsonProperty("product_main_image")]
        public string ProductMainImage { get; set; }

        [JsonProperty("tax_amount")]
        public decimal? TaxAmount { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("product_detail_url")]
        public string ProductDetailUrl { get; set; }

        /// <summary>
        /// This time, created_at, updated_at and sla_time_stamp are kept as the raw strings
        /// received. No date parsing or time-zone handling happens here, so callers must parse them
        /// before comparing.
        /// </summary>
        [JsonProperty("promised_shipping_time")]
        public string PromisedShippingTime { get; set; }

        /// <summary>
        /// A string here, while ShipmentModel reads the same key as a long.
        /// </summary>
        [JsonProperty("purchase_order_id")]
        public string PurchaseOrderId { get; set; }

        [JsonProperty("purchase_order_number")]
        public string PurchaseOrderNumber { get; set; }

        [JsonProperty("shipping_type")]
        public string ShippingType { get; set; }

        [JsonProperty("shipment_provider")]
        public string ShipmentProvider { get; set; }

        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty("voucher_code")]
        public string VoucherCode { get; set; }

        [JsonProperty("package_id")]
        public string PackageId { get; set; }

        [JsonProperty("variation")]
        public string Variation { get; set; }

        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("shipping_provider_type")]
        public string ShippingProviderType { get; set; }

        [JsonProperty("shipping_service_cost")]
        public decimal? ShippingServiceCost { get; set; }

        [JsonProperty("sku")]
        public string Sku { get; set; }

        [JsonProperty("invoice_number")]
        public string InvoiceNumber { get; set; }

        [JsonProperty("shop_sku")]
        public string ShopSku { get; set; }

        /// <summary>
        /// IsDigital, IsFbl, IsReroute and DeliveryOptionSof are ints rather than bools, so the
        /// number received, for example 1, is stored as is and its meaning is left to callers.
        /// </summary>
        [JsonProperty("is_digital")]
        public int IsDigital { get; set; }

        [JsonProperty("item_price")]
        public decimal? ItemPrice { get; set; }

        [JsonProperty("tracking_code_pre")]
        public string TrackingCodePre { get; set; }

        [JsonProperty("tracking_code")]
        public string TrackingCode { get; set; }

        [JsonProperty("shipping_amount")]
        public decimal? ShippingAmount { get; set; }

        /// <summary>
        /// Non-nullable, so an absent key leaves 0, which cannot be told apart from an id of 0; the
        /// same holds for OrderId.
        /// </summary>
        [JsonProperty("order_item_id")]
        public long OrderItemId { get; set; }

        [JsonProperty("reason_detail")]
        public string ReasonDetail { get; set; }

        [JsonProperty("shop_id")]
        public string ShopId { get; set; }

        [JsonProperty("return_status")]
        public string ReturnStatus { get; set; }

        [JsonProperty("buyer_id")]
        public string BuyerId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("voucher_amount")]
        public decimal? VoucherAmount { get; set; }

        [JsonProperty("digital_delivery_info")]
        public string DigitalDeliveryInfo { get; set; }

        /// <summary>
        /// Typed as string, so it binds only when the JSON value is a string, such as JSON text
        /// encoded inside a string; a nested object here makes deserialization fail.
        /// </summary>
        [JsonProperty("extra_attributes")]
        public string ExtraAttributes { get; set; }

        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        /// <summary>
        /// StringEnumConverter reads the status as a Status member name, or as a number, and writes
        /// it back as the name; a name that matches no member makes deserialization throw.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("status")]
        public Status Status { get; set; }

        [JsonProperty("order_flag")]
        public string OrderFlag { get; set; }

        [JsonProperty("pick_up_store_info")]
        public PickupStoreInfo PickupStoreInfo { get; set; }

        [JsonProperty("sla_time_stamp")]
        public string SlaTimeStamp { get; set; }

        /// <summary>
        /// The seller and platform vouchers each come with an _lpi counterpart as separate nullable
        /// decimals; nothing here adds or reconciles them.
        /// </summary>
        [JsonProperty("voucher_seller")]
        public decimal? VoucherSeller { get; set; }

        [JsonProperty("voucher_seller_lpi")]
        public decimal? VoucherSellerLpi { get; set; }

        [JsonProperty("voucher_code_seller")]
        public string VoucherCodeSeller { get; set; }

        [JsonProperty("voucher_code_platform")]
        public string VoucherCodePlatform { get; set; }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("sku_id")]
        public string SkuId { get; set; }

        [JsonProperty("order_type")]
        public string OrderType { get; set; }

        [JsonProperty("cancel_return_initiator")]
        public string CancelReturnInitiator { get; set; }

        [JsonProperty("delivery_option_sof")]
        public int DeliveryOptionSof { get; set; }

        [JsonProperty("is_fbl")]
        public int IsFbl { get; set; }

        [JsonProperty("is_reroute")]
        public int IsReroute { get; set; }

        [JsonProperty("stage_pay_status")]
        public string StagePayStatus { get; set; }

        [JsonProperty("warehouse_code")]
        public string WarehouseCode { get; set; }

        [JsonProperty("voucher_platform")]
        public decimal? VoucherPlatform { get; set; }

        [JsonProperty("voucher_platform_lpi")]
        public decimal? VoucherPlatformLpi { get; set; }

        [JsonProperty("shipping_fee_original")]
        public decimal? ShippingFeeOriginal { get; set; }

        [JsonProperty("shipping_fee_discount_seller")]
        public decimal? ShippingFeeDiscountSeller { get; set; }

        [JsonProperty("shipping_fee_discount_platform")]
        public decimal? ShippingFeeDiscountPlatform { get; set; }

        [JsonProperty("wallet_credits")]
        public decimal? WalletCredits { get; set; }
    }

    /// <summary>
    /// Pick-up store details of an order line. The JSON keys use pick_up_ while the C# names use
    /// Pickup, and opening hours arrive as an array of strings kept as text.
    /// </summary>
    public class PickupStoreInfo
    {
        [JsonProperty("pick_up_store_name")]
        public string PickupStoreName { get; set; }

        [JsonProperty("pick_up_store_address")]
        public string PickupStoreAddress { get; set; }

        [JsonProperty("pick_up_store_code")]
        public string PickupStoreCode { get; set; }

        [JsonProperty("pick_up_store_open_hour")]
        public string[] PickupStoreOpenHour { get; set; }
    }

    /// <summary>
    /// Pack reply: each entry is an OrderPackModel, so it carries the three ShipmentModel ids plus
    /// tracking number, provider and package id.
    /// </summary>
    public class OrderPackResponseModel
    {
        [JsonProperty("order_items")]
        public OrderPackModel[] OrderItems { get; set; }
    }

    /// <summary>
    /// Together with the inherited order_item_id, purchase_order_id and purchase_order_number, it
    /// reads and writes six keys in all.
    /// </summary>
    public class OrderPackModel : ShipmentModel
    {
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

        [JsonProperty("shipment_provider")]
        public string ShipmentProvider { get; set; }

        [JsonProperty("package_id")]
        public string PackageId { get; set; }
    }
    /// <summary>
    /// Order list reply. Count is read as sent and is not taken from the length of Orders, so the
    /// two may differ.
    /// </summary>
    public class OrderResponseModel
    {
        [JsonProperty("count")]
        public long Count { get; set; }

        [JsonProperty("orders")]
        public OrderModel[] Orders { get; set; }
    }

    /// <summary>
    /// Order header. Unlike OrderItemsResponseModel, its price, shipping fee and platform voucher
    /// are strings and VoucherSeller is a long, so amounts from the two levels need converting
    /// before they are compared or summed.
    /// </summary>
    public class OrderModel
    {
        [JsonProperty("voucher_platform")]
        public string VoucherPlatform { get; set; }

        [JsonProperty("voucher")]
        public string Voucher { get; set; }

        [JsonProperty("order_number")]
        public long OrderNumber { get; set; }

        [JsonProperty("voucher_seller")]
        public long VoucherSeller { get; set; }

        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty("voucher_code")]
        public string VoucherCode { get; set; }

        [JsonProperty("gift_option")]
        public bool GiftOption { get; set; }

        [JsonProperty("customer_last_name")]
        public string CustomerLastName { get; set; }

        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }

        [JsonProperty("promised_shipping_times")]
        public string PromisedShippingTimes { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("national_registration_number")]
        public string NationalRegistrationNumber { get; set; }

        [JsonProperty("payment_method")]
        public string PaymentMethod { get; set; }

        [JsonProperty("customer_first_name")]
        public string CustomerFirstName { get; set; }

        [JsonProperty("shipping_fee")]
        public string ShippingFee { get; set; }

        [JsonProperty("address_updated_at")]
        public string AddressUpdatedAt { get; set; }

        [JsonProperty("items_count")]
        public long ItemsCount { get; set; }

        [JsonProperty("delivery_info")]
        public string DeliveryInfo { get; set; }

        /// <summary>
        /// The attribute routes this array through StatusArrayEnumConverter, which reads elements
        /// with the serializer's normal Status handling and writes each one as its member name.
        /// </summary>
        [JsonProperty("statuses")]
        [JsonConverter(typeof(StatusArrayEnumConverter))]
        public Status[] Statuses { get; set; }

        /// <summary>
        /// Billing and shipping addresses share AddressModel; either stays null when its object is
        /// absent.
        /// </summary>
        [JsonProperty("address_billing")]
        public AddressModel AddressBilling { get; set; }

        [JsonProperty("extra_attributes")]
        public string ExtraAttributes { get; set; }

        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        [JsonProperty("gift_message")]
        public string GiftMessage { get; set; }

        [JsonProperty("remarks")]
        public string Remarks { get; set; }

        [JsonProperty("address_shipping")]
        public AddressModel AddressShipping { get; set; }
    }

    /// <summary>
    /// Converts Status arrays for the property that names it. ReadJson hands the reader back to the
    /// same serializer, so this converter depends on being attached by attribute; registering it in
    /// that serializer's converters would make that call come back here without end.
    /// </summary>
    public class StatusArrayEnumConverter : JsonConverter
    {
        /// <summary>
        /// True here and in CanWrite, so both reading and writing the property go through this
        /// converter.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Claims only the exact Status[] type; List&lt;Status&gt; and other collections are left
        /// to other handling.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(Status[]) == objectType;
        }
        /// <summary>
        /// A JSON null gives null and [] gives an empty array; each element is matched to a Status
        /// member by the serializer's usual enum rules.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return serializer.Deserialize<Status[]>(reader);
        }

        /// <summary>
        /// Writes a JSON array of name strings, turning each Status into text with ToString. For
        /// example, a two-element array becomes two names, an empty array becomes [], and a value
        /// with no named member becomes its digits as a string.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var real = value as Status[];
            var list = new List<string>();
            foreach (var status in real)
            {
                list.Add(status.ToString());
            }
            // Serializing the string list rather than the enum array keeps the output as names
            // even when the serializer has no string-enum converter of its own.
            serializer.Serialize(writer, list);
        }
    }

    /// <summary>
    /// Shared by billing and shipping addresses: five address lines, two phones, the names, city,
    /// country and post code, all plain strings. The C# Postcode property maps the key post_code.
    /// </summary>
    public class AddressModel
    {
        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("address3")]
        public string Address3 { get; set; }

        [JsonProperty("address2")]
        public string Address2 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("address1")]
        public string Address1 { get; set; }

        [JsonProperty("phone2")]
        public string Phone2 { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("post_code")]
        public string Postcode { get; set; }

        [JsonProperty("address5")]
        public string Address5 { get; set; }

        [JsonProperty("address4")]
        public string Address4 { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }
    }


    /// <summary>
    /// Lines grouped under one order: order_number and order_id identify the order, and order_items
    /// holds its OrderItemsResponseModel lines.
    /// </summary>
    public class OrdersItemsResponseModel
    {
        [JsonProperty("order_number")]
        public long OrderNumber { get; set; }

        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        [JsonProperty("order_items")]
        public OrderItemsResponseModel[] OrderItems { get; set; }
    }

    /// <summary>
    /// 退货更新Response
    /// </summary>
    public class ReverseOrderReturnUpdateRes
    {
        /// <summary>
        /// Return lines, each with its own reason fields and refund amount. TotalRefund is read as
        /// sent and is not summed from them; being non-nullable, it reads 0 when missing.
        /// </summary>
        [JsonProperty("reverse_order_line")]
        public ReverseOrderLine[] ReverseOrderLine { get; set; }

        [JsonProperty("reverse_order_id")]
        public long ReverseOrderId { get; set; }

        [JsonProperty("reason_info")]
        public ReasonInfo ReasonInfo { get; set; }

        [JsonProperty("total_refund")]
        public decimal TotalRefund { get; set; }
    }

    /// <summary>
    /// Reason for the whole reverse order. ReverseOrderLine repeats reason_id and reason_name per
    /// line, and nothing here keeps the two equal.
    /// </summary>
    public class ReasonInfo
    {
        [JsonProperty("reason_id")]
        public long ReasonId { get; set; }

        [JsonProperty("reason_name")]
        public string ReasonName { get; set; }
    }

    /// <summary>
    /// One returned order line; IsCancel reads false, and the ids and amounts read 0, when their
    /// keys are absent.
    /// </summary>
    public class ReverseOrderLine
    {
        [JsonProperty("reverse_order_line_id")]
        public long ReverseOrderLineId { get; set; }

        [JsonProperty("reason_source")]
        public string ReasonSource { get; set; }

        [JsonProperty("reason_type")]
        public string ReasonType { get; set; }

        [JsonProperty("reason_id")]
        public long ReasonId { get; set; }

        [JsonProperty("reason_name")]
        public string ReasonName { get; set; }

        [JsonProperty("reason_desc")]
        public string ReasonDesc { get; set; }

        [JsonProperty("refund_amount")]
        public decimal RefundAmount { get; set; }

        [JsonProperty("is_cancel")]
        public bool IsCancel { get; set; }

        [JsonProperty("order_id")]
        public long OrderId { get; set; }

        [JsonProperty("seller_sku")]
        public string SellerSku { get; set; }

        [JsonProperty("paid_price")]
        public decimal PaidPrice { get; set; }

        [JsonProperty("apply_reason")]
        public string ApplyReason { get; set; }

        [JsonProperty("order_line_id")]
        public long OrderLineId { get; set; }
    }


    /// <summary>
    /// Seller profile. Its status is a plain string, not the Status enum of order lines, so any
    /// text binds.
    /// </summary>
    public class SellerInfo
    {
        [JsonProperty("name_company")]
        public string NameCompany { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("short_code")]
        public string ShortCode { get; set; }

        [JsonProperty("logo_url")]
        public string LogoUrl { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        [JsonProperty("cb")]
        public bool CB { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("verified")]
        public bool Verified { get; set; }
    }

    /// <summary>
    /// Seller metrics. Rates, response time and rating are strings passed through as text, with no
    /// numeric or percent parsing.
    /// </summary>
    public class SellerMetricsInfo
    {
        [JsonProperty("main_category_id")]
        public long MainCategoryId { get; set; }

        [JsonProperty("main_category_name")]
        public string MainCategoryName { get; set; }

        [JsonProperty("response_rate")]
        public string ResponseRate { get; set; }

        [JsonProperty("response_time")]
        public string ResponseTime { get; set; }

        [JsonProperty("ship_on_time")]
        public string ShipOnTime { get; set; }

        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        [JsonProperty("positive_seller_rating")]
        public string PositiveSellerRating { get; set; }
    }


    public class ShipmentProvidersResponseModel
    {
        [JsonProperty("shipment_providers")]
        public ShipmentProviderModel[] ShipmentProviders { get; set; }
    }
    public class ShipmentProviderModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("cod")]
        public int Cod { get; set; }

        [JsonProperty("is_default")]
        public int IsDefault { get; set; }

        [JsonProperty("api_integration")]
        public int ApiIntegration { get; set; }

        [JsonProperty("tracking_code_example")]
        public string TrackingCodeExample { get; set; }

        /// <summary>
        /// Typed object, so Newtonsoft keeps whatever JSON arrives: a JObject or JArray for
        /// structured values, or a plain value for a scalar. Callers must check the runtime type.
        /// </summary>
        [JsonProperty("enabled_delivery_options")]
        public object EnabledDeliveryOptions { get; set; }

        [JsonProperty("tracking_code_validation_regex")]
        public string TrackingCodeValidationRegex { get; set; }

        [JsonProperty("tracking_url")]
        public string TrackingUrl { get; set; }

    }

    /// <summary>
    /// Shipment reply; entries carry only the three ShipmentModel ids, not the tracking data
    /// OrderPackModel adds.
    /// </summary>
    public class ShipmentResponseModel
    {
        [JsonProperty("order_items")]
        public ShipmentModel[] OrderItems { get; set; }
    }
    public class ShipmentModel
    {
        [JsonProperty("order_item_id")]
        public long OrderItemId { get; set; }

        /// <summary>
        /// A long here, so a purchase_order_id that cannot be read as a number makes
        /// deserialization throw, whereas OrderItemsResponseModel keeps the same key as a string.
        /// </summary>
        [JsonProperty("purchase_order_id")]
        public long PurchaseOrderId { get; set; }

        [JsonProperty("purchase_order_number")]
        public string PurchaseOrderNumber { get; set; }
    }

    /// <summary>
    /// Adds the data object to whatever LzdBigBagDatResponse declares; Data is null when the reply
    /// has no data key.
    /// </summary>
    public class UploadLazadaBagNumberRes : LzdBigBagDatResponse
    {
        [JsonProperty("data")]
        public UploadLazadaBagNumberData Data { get; set; }

    }

    /// <summary>
    /// Bag number upload payload that pairs ErpBagNumber with LzdBagNumber, plus country, seller,
    /// collection and label fields. Unlike UploadSellerBagNumberData, it also has seller_name.
    /// </summary>
    public class UploadLazadaBagNumberData
    {
        [JsonProperty("erp_bag_number")]
        public string ErpBagNumber { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("seller_name")]
        public string SellerName { get; set; }

        /// <summary>
        /// Parsed by Newtonsoft's date handling; an absent or null value stays null, here and in
        /// UploadSellerBagNumberData.
        /// </summary>
        [JsonProperty("response_date")]
        public DateTime? ResponseDate { get; set; }

        [JsonProperty("lzd_bag_number")]
        public string LzdBagNumber { get; set; }

        [JsonProperty("global_collection")]
        public string GlobalCollection { get; set; }

        [JsonProperty("seller_id")]
        public string SellerId { get; set; }

        [JsonProperty("label_url")]
        public string LabelUrl { get; set; }
    }

    public class UploadSellerBagNumberRes : LzdBigBagDatResponse
    {
        [JsonProperty("data")]
        public UploadSellerBagNumberData Data { get; set; }

    }

    /// <summary>
    /// Has the keys of UploadLazadaBagNumberData except seller_name, declared separately, so a
    /// change to a shared key must be made in both classes.
    /// </summary>
    public class UploadSellerBagNumberData
    {
        [JsonProperty("erp_bag_number")]
        public string ErpBagNumber { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("response_date")]
        public DateTime? ResponseDate { get; set; }

        [JsonProperty("lzd_bag_number")]
        public string LzdBagNumber { get; set; }

        [JsonProperty("global_collection")]
        public string GlobalCollection { get; set; }

        [JsonProperty("seller_id")]
        public string SellerId { get; set; }

        [JsonProperty("label_url")]
        public string LabelUrl { get; set; }
    }
}
