using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 物流API-包裹绑定运单
    /// </summary>
    public class PackageDeclareShipmentRequest
    {
        /// <summary>
        /// 卖家ID
        /// </summary>
        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        /// <summary>
        /// 包裹ID列表
        /// </summary>
        [JsonProperty("package_id_list")]
        public string[] PackageIdList { get; set; }

        /// <summary>
        /// 渠道类型：Cloud（云仓自建物流）RR（原体系-自建物流）
        /// </summary>
        [JsonProperty("channel_type")]
        public string ChannelType { get; set; }
    }
}
