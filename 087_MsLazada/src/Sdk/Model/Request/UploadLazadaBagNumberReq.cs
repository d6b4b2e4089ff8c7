using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Attributes;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 上传lazada 打包唯一标识
    /// </summary>
    public class UploadLazadaBagNumberReq
    {
        /// <summary>
        /// 物流单号
        /// </summary>
        [JsonProperty("tracking_numbers")]
        public string TrackingNumbers { get; set; }

        /// <summary>
        /// 卖家封袋码
        /// </summary>
        [JsonProperty("erp_bag_number")]
        public string ErpBagNumber { get; set; }

        /// <summary>
        /// 包裹数
        /// </summary>
        [JsonProperty("parcels_total")]
        public int ParcelsTotal { get; set; }

        /// <summary>
        /// 封袋码
        /// </summary>
        [JsonProperty("lzd_bag_number")]
        public string LzdBagNumber { get; set; }
    }
}
