using MS.Miravia.SDK.Dtos.Enum;
using Newtonsoft.Json;
using System;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// (新版)创建物流面单
    /// </summary>
    public class PrintAwbRequest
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

        /// <summary>
        /// 打印文件类型
        /// </summary>
        [JsonProperty("file_type")]
        public FileTypeEnum FileType { get; set; }
    }
}
