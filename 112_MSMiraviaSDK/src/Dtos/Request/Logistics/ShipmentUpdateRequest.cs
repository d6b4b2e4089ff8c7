using MS.Miravia.SDK.Dtos.Enum;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 更新物流信息
    /// </summary>
    public class ShipmentUpdateReq
    {
        /// <summary>
        /// Wrapper sent as the single "package_update_request" parameter. The whole nested list of
        /// packages travels inside that one JSON string.
        /// </summary>
        [JsonProperty("package_update_request")]
        public PackageUpdateRequest Request { get; set; } = null!;
    }

    /// <summary>
    /// 更新物流信息
    /// </summary>
    public class PackageUpdateRequest
    {
        /// <summary>
        /// 包裹信息列表
        /// </summary>
        [JsonProperty("package_update_dtolist")]
        public PackageUpdateDtolist[] PackageUpdateDtolist { get; set; }

        /// <summary>
        /// 卖家Id
        /// </summary>
        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        /// <summary>
        /// 渠道类型
        /// </summary>
        [JsonProperty("channel_type")]
        public string ChannelType { get; set; }
    }

    /// <summary>
    /// 包裹信息列表
    /// </summary>
    public class PackageUpdateDtolist
    {
        /// <summary>
        /// 包裹Id
        /// </summary>
        [JsonProperty("package_id")]
        public string PackageId { get; set; }

        /// <summary>
        /// 物流方快递代码
        /// </summary>
        [JsonProperty("shipment_provider_code")]
        public string ShipmentProviderCode { get; set; }

        /// <summary>
        /// 物流商运单号
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
    }
}
