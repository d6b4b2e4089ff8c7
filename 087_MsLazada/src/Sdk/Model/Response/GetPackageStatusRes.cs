/*
 * Newtonsoft.Json shape of a package status query: a success flag, response code and message, and
 * one data entry per package recording bag number, tracking and order numbers, weight, and the
 * scan-in, pick-up and receive flags with their dates.
 */
using Newtonsoft.Json;
using System;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetPackageStatusRes
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("data")]
        public GetPackageStatusData[] Data { get; set; }
        [JsonProperty("response_message")]
        public string ResponseMessage { get; set; }
        [JsonProperty("response_code")]
        public string ResponseCode { get; set; }
    }

    public class GetPackageStatusData
    {
        /// <summary>
        /// Nullable, so a missing or null date stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty("rts_date")]
        public DateTime? RtsDate { get; set; }
        [JsonProperty("order_create_date")]
        public DateTime? RrderCreateDate { get; set; }
        /// <summary>
        /// Plain bools read false when the key is absent, which cannot be told apart from an
        /// explicit false.
        /// </summary>
        [JsonProperty("is_picked_up")]
        public bool IsPickedUp { get; set; }
        [JsonProperty("order_number")]
        public string OrderNumber { get; set; }
        [JsonProperty("weight")]
        public string Weight { get; set; }
        [JsonProperty("is_received")]
        public bool IsReceived { get; set; }
        [JsonProperty("global_collection")]
        public string GlobalCollection { get; set; }
        [JsonProperty("receive_date")]
        public DateTime? ReceiveDate { get; set; }
        [JsonProperty("is_scanin")]
        public bool IsScanin { get; set; }
        [JsonProperty("pickup_date")]
        public DateTime? PickupDate { get; set; }
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
        [JsonProperty("lzd_bag_number")]
        public string LzdBagNumber { get; set; }
    }
}
