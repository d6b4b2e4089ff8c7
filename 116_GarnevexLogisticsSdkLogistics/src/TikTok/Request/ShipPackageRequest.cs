using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Request
{
    /// <summary>
    /// Ship request for one package. Set PickUp only when PickUpType is the pick-up kind and
    /// SelfShipment only when it is self shipment.
    /// </summary>
    public class ShipPackageRequest
    {
        /// <summary>
        /// 包裹号 , 通过 商家获取订单拆分详情接口(获取包裹号)
        /// </summary>
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        /// <summary>
        /// 运输类型
        /// </summary>
        [JsonProperty("pick_up_type")]
        public PickUpTypeEnum PickUpType { get; set; }
        /// <summary>
        /// 上门揽件 , 当 pick_up_type 为 PICK_UP 时此参数必填 ,通过 获取揽件时间段 (获取揽件时间段) 接口获取最新揽件时间段信息,同时请注意填写 地址id
        /// </summary>
        [JsonProperty("pick_up")]
        public PickUp PickUp { get; set; }
        /// <summary>
        /// 自主配送 , 当 pick_up_type 为 SELF_SHIPMENT 时此参数必填
        /// </summary>
        [JsonProperty("self_shipment")]
        public SelfShipment SelfShipment { get; set; }
    }

    /// <summary>
    /// Tracking number and provider for a package the seller delivers itself.
    /// </summary>
    public class SelfShipment
    {
        /// <summary>
        /// 物流单号 , 字母数字,最大长度100个字符 , 以下国家必填:PL,ES,IT,DZ（仅适用于原Undefined Delivery Provider: ChengDu没有TN单号的）, 【印尼】（如不提供物流单号，需确保物流渠道ID正确，并根据 “出货打印面单接口” 获取问题排查建议）
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

        /// <summary>
        /// 物流服务商ID , 以下国家必填: VN
        /// </summary>
        [JsonProperty("shipping_provider_id")]
        public string ShippingProviderId { get; set; }

    }

    /// <summary>
    /// Pick-up slot bounds, both numeric timestamps.
    /// </summary>
    public class PickUp
    {
        /// <summary>
        ///  上门揽件时间段 , 当 pick_up_type 为 PICK_UP 时此参数必填 , 通过 获取揽件时间段 (获取揽件时间段)接口 获取最新揽件时间段 ,出参中 pickup_slot_start_time
        /// </summary>
        [JsonProperty("pick_up_start_time")]
        public long PickUpStartTime { get; set; }

        /// <summary>
        ///  上门揽件时间段 , 当 pick_up_type 为 PICK_UP 时此参数必填 , 通过 获取揽件时间段 (获取揽件时间段)接口 获取最新揽件时间段 ,出参中 pickup_slot_end_time
        /// </summary>
        [JsonProperty("pick_up_end_time")]
        public long PickUpEndTime { get; set; }

    }
}
