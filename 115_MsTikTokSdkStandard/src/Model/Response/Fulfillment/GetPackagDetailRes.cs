/*
 * Describes one package as returned by a package detail query: its id, the orders and SKU
 * quantities inside it, its status tags, delivery option, carrier and tracking number, pick-up
 * window and timestamps. Status-like fields map to enums from Model.Enum, while SkuTag and
 * PickUpType stay plain ints. Times are nullable longs, so an absent key reads as null, while the
 * ints and enums fall back to 0.
 */
using System;
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Fulfillment
{
    public class GetPackagDetailRes
    {
        [JsonProperty("package_id")]
        public string PackageId { get; set; }

        [JsonProperty("order_info_list")]
        public OrderInfo[] OrderInfoList { get; set; }

        [JsonProperty("package_status")]
        public PackageStatusEnum PackageStatus { get; set; }

        /// <summary>
        /// Written as Enum.PackageFreezeStatusEnum, which resolves through the enclosing namespaces
        /// to Model.Enum, the same namespace that is imported at the top.
        /// </summary>
        [JsonProperty("package_freeze_status")]
        public Enum.PackageFreezeStatusEnum package_freeze_status { get; set; }
        [JsonProperty("sc_tag")]
        public ScTagEnum ScTag { get; set; }

        [JsonProperty("print_tag")]
        public PrintTagEnum PrintTag { get; set; }

        [JsonProperty("sku_tag")]
        public int SkuTag { get; set; }

        [JsonProperty("delivery_option")]
        public DeliveryOptionEnum DeliveryOption { get; set; }
        [JsonProperty("shipping_provider")]
        public string ShippingProvider { get; set; }
        [JsonProperty("shipping_provider_id")]
        public string ShippingProviderId { get; set; }
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
        [JsonProperty("pick_up_type")]
        public int PickUpType { get; set; }
        /// <summary>
        /// Start and end are both nullable, so each is null when its key is absent.
        /// </summary>
        [JsonProperty("pick_up_start_time")]
        public long? PickUpStartTime { get; set; }
        [JsonProperty("pick_up_end_time")]
        public long? PickUpEndTime { get; set; }
        [JsonProperty("create_time")]
        public long? CreateTime { get; set; }
        [JsonProperty("update_time")]
        public long? UpdateTime { get; set; }
        /// <summary>
        /// Order line ids are held at package level, apart from the per-order SKU lists in
        /// OrderInfoList.
        /// </summary>
        [JsonProperty("order_line_id_list")]
        public string[] OrderLineIdList { get; set; }
    }

    public class OrderInfo
    {
        [JsonProperty("order_id")]
        public string OrderId { get; set; }
        [JsonProperty("sku_list")]
        public SkuInfo[] SkuList { get; set; }
    }
    /// <summary>
    /// Quantity is a plain int that is 0 when missing, and SkuImage is kept as a plain string.
    /// </summary>
    public class SkuInfo
    {
        [JsonProperty("sku_id")]
        public string SkuId { get; set; }
        [JsonProperty("sku_name")]
        public string SkuName { get; set; }
        [JsonProperty("sku_image")]
        public string SkuImage { get; set; }
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
    }
}
