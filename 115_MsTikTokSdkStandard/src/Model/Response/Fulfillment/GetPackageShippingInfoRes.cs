/*
 * Response listing the tracking entries for a package, each with an update time and a description
 * of that step.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Fulfillment
{
    /// <summary>
    /// GetPackageShippingInfoRes
    /// 此包裹的面单信息
    /// </summary>
    public class GetPackageShippingInfoRes
    {
        [JsonProperty("tracking_info_list")]
        public TrackingInfo[] TrackingInfoList { get; set; }
    }

    /// <summary>
    /// TrackingInfo
    /// 物流状态
    /// </summary>
    public class TrackingInfo
    {
        /// <summary>
        /// A plain long, so an absent update_time reads as 0.
        /// </summary>
        [JsonProperty("update_time")]
        public long update_time { get; set; }
        //当前节点明细
        [JsonProperty("description")]
        public string Description { get; set; }

    }
}
