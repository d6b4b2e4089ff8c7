using Ms.Lazada.Sdk.Model.Attributes;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 上传卖家打包唯一标识
    /// </summary>
    public class UploadSellerBagNumberReq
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

    }
}
