/*
 * Adds the current logistics status and a tracking history to the order fields inherited from
 * ShippingOrderInfo. Each TrackingInfoItem is one timestamped status entry with its description.
 */
using System.Collections.Generic;
using MS.Shopee.Sdk2.Model;
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetTrackingInfoResponse : ShippingOrderInfo
    {
        public string logistics_status { get; set; }  // 物流状态。
        public List<TrackingInfoItem> tracking_info { get; set; }  // 物流追踪信息。
    }
    public class TrackingInfoItem
    {
        public long update_time { get; set; }  // 物流跟踪更新时间，Unix 时间戳。
        public string description { get; set; }  // 物流运送状况描述。
        public string logistics_status { get; set; }  // 物流运送状态。
    }
}
