using MS.Wish.V3.Model.Enum;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Orders
{
    /// <summary>
    /// Body for the PUT to orders/{id}/tracking, which both first ships an order and changes its
    /// tracking.
    /// </summary>
    public class ShipOrUpdateTrackingReq
    {
        /// <summary>
        /// E.g VN
        /// </summary>
        [JsonProperty("origin_country")]
        public string OriginCountry { get; set; }
        
        /// <summary>
        /// Shipping provider
        /// </summary>
        [JsonProperty("shipping_provider")]
        public string ShippingProvider { get; set; }

        /// <summary>
        /// Tracking number
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

        /// <summary>
        /// Note to recipient (for dispatch confirmation only)
        /// </summary>
        [JsonProperty("ship_note")]
        public string ShipNote { get; set; }
    }
}
