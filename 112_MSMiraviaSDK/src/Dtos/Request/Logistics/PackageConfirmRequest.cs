using MS.Miravia.SDK.Dtos.Enum;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 物流API- 操作包裹物流状态API
    /// </summary>
    public class PackageConfirmRequest
    {
        /// <summary>
        /// 事件码：最好在下游荔枝提供的物流状态码列表里获取
        /// </summary>
        [JsonProperty("event_code")]
        public EventCodeEnum EventCode { get; set; }

        /// <summary>
        /// 卖家ＩＤ
        /// </summary>
        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        /// <summary>
        /// 包裹ＩＤ列表(多个荔枝包裹ID通过、隔开)
        /// </summary>
        [JsonProperty("package_id_list")]
        public string[] PackageIdList { get; set; }

        /// <summary>
        /// 物流渠道："RR"原体系-自建物流，"Cloud"云仓自建物流
        /// </summary>
        [JsonProperty("channel_type")]
        public string ChannelType { get; set; }
    }
}
