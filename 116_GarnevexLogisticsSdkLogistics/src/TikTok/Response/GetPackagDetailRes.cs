/*
 * Maps the package detail reply to typed fields: one package with its orders, each order listing
 * its SKUs, plus status enums, carrier, tracking and pickup data. Newtonsoft reads each field by
 * its JsonProperty name, so property names and casing do not affect parsing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// 获取包裹详情
    /// 通过此接口查询包裹的详细信息。
    /// </summary>
    public class GetPackagDetailRes
    {
        [JsonProperty("package_id")]
        public string PackageId { get; set; }

        /// <summary>
        /// A package can hold lines from several orders; each OrderInfo carries its own SKU list.
        /// </summary>
        [JsonProperty("order_info_list")]
        public OrderInfo[] OrderInfoList { get; set; }

        /// <summary>
        /// 包裹状态
        /// </summary>
        [JsonProperty("package_status")]
        public PackageStatusEnum PackageStatus { get; set; }

        /// <summary>
        /// 包裹冻结状态
        /// </summary>
        [JsonProperty("package_freeze_status")]
        public PackageFreezeStatusEnum package_freeze_status { get; set; }

        /// <summary>
        /// 履约类型
        /// </summary>
        [JsonProperty("sc_tag")]
        public ScTagEnum ScTag { get; set; }

        /// <summary>
        /// 打印状态 
        /// </summary>
        [JsonProperty("print_tag")]
        public PrintTagEnum PrintTag { get; set; }

        /// <summary>
        /// SKU 的总数
        /// </summary>
        [JsonProperty("sku_tag")]
        public int SkuTag { get; set; }

        /// <summary>
        /// 物流方式
        /// </summary>
        [JsonProperty("delivery_option")]
        public DeliveryOptionEnum DeliveryOption { get; set; }

        /// <summary>
        /// Carrier display name; the matching carrier id follows as a string.
        /// </summary>
        [JsonProperty("shipping_provider")]
        public string ShippingProvider { get; set; }
        [JsonProperty("shipping_provider_id")]
        public string ShippingProviderId { get; set; }

        /// <summary>
        /// 运单号
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

        /// <summary>
        /// 揽件类型
        /// </summary>
        [JsonProperty("pick_up_type")]
        public int PickUpType { get; set; }

        /// <summary>
        /// 揽件时间范围（开始）
        /// </summary>
        [JsonProperty("pick_up_start_time")]
        public long? PickUpStartTime { get; set; }

        /// <summary>
        /// 揽件时间范围（结束）
        /// </summary>
        [JsonProperty("pick_up_end_time")]
        public long? PickUpEndTime { get; set; }
        /// <summary>
        /// Like the pickup window fields, create and update times are nullable longs, so an absent
        /// value stays null instead of becoming zero.
        /// </summary>
        [JsonProperty("create_time")]
        public long? CreateTime { get; set; }
        [JsonProperty("update_time")]
        public long? UpdateTime { get; set; }
        /// <summary>
        /// Order line ids for this package as plain strings, separate from the per-order SKU lists
        /// above.
        /// </summary>
        [JsonProperty("order_line_id_list")]
        public string[] OrderLineIdList { get; set; }
    }
    /// <summary>
    /// One order inside the package with the SKUs it contributes.
    /// </summary>
    public class OrderInfo
    {
        /// 订单号
        [JsonProperty("order_id")]
        public string OrderId { get; set; }
        /// 商品列表
        [JsonProperty("sku_list")]
        public SkuInfo[] SkuList { get; set; }
    }
    /// <summary>
    /// One SKU line: id, name, image link and the quantity packed.
    /// </summary>
    public class SkuInfo
    {
        /// SKU 编号
        [JsonProperty("sku_id")]
        public string SkuId { get; set; }
        /// SKU 名字
        [JsonProperty("sku_name")]
        public string SkuName { get; set; }
        /// SKU 图片
        [JsonProperty("sku_image")]
        public string SkuImage { get; set; }
        /// 商品数量
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
    }
}
