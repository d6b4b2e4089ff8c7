using Newtonsoft.Json;
using System;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 打包
    /// </summary>
    public class RepackReq
    {
        /// <summary>
        /// Wrapper whose only property is sent as the "repack_request" parameter, JSON-encoded from
        /// the inner object's JsonProperty names. The null! initializer only quiets nullable
        /// warnings, so the value is null until it is assigned.
        /// </summary>
        [JsonProperty("repack_request")]
        public RepackRequest Request { get; set; } = null!;
    }

    /// <summary>
    /// (新版)打包
    /// </summary>
    public class RepackRequest
    {
        /// <summary>
        /// 卖家Id
        /// </summary>
        [JsonProperty("seller_id")]
        public long SellerId { get; set; }

        /// <summary>
        /// 包裹Id列表
        /// </summary>
        [JsonProperty("package_id_list")]
        public String[] PackageIdList { get; set; }

        /// <summary>
        /// 渠道类型
        /// </summary>
        [JsonProperty("channel_type")]
        public string ChannelType { get; set; }
    }


}
