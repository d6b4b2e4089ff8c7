/*
 * Body for OrdersAPI.UpdateTracking. DeliveredAt is a string, so the caller must format the
 * timestamp itself.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Orders
{
    public class UpdateTrackingReq
    {
        [JsonProperty("delivered_at")]
        public string DeliveredAt { get; set; }

        [JsonProperty("delivery_receipt_file_url")]
        public string DeliveryReceiptFileUrl { get; set; }

        [JsonProperty("tracking_url")]
        public string TrackingUrl { get; set; }
    }
}
