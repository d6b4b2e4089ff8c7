/*
 * Models for shipping a package. The top object carries the package id and a pick-up type, plus
 * two nested objects: one with pick-up start and end times, one with a tracking number and a
 * shipping provider id. The code leaves it to the caller which nested object to fill.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Fulfillment
{
    public class ShipPackageRequest
    {
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        [JsonProperty("pick_up_type")]
        public PickUpTypeEnum PickUpType { get; set; }
        [JsonProperty("pick_up")]
        public PickUp PickUp { get; set; }
        [JsonProperty("self_shipment")]
        public SelfShipment SelfShipment { get; set; }
    }

    public class SelfShipment
    {
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
        [JsonProperty("shipping_provider_id")]
        public string ShippingProviderId { get; set; }
    }
    public class PickUp
    {
        /// <summary>
        /// Start is a long timestamp while end is held as a string; both go out as JSON numbers.
        /// </summary>
        [JsonProperty("pick_up_start_time")]
        public long PickUpStartTime { get; set; }
        /// <summary>
        /// Skipped by the serializer itself; its value travels only through PickUpEndTimeValue.
        /// </summary>
        [JsonIgnore]
        public string PickUpEndTime { get; set; }
        /// <summary>
        /// Private, yet still serialized because of its JsonProperty attribute. An end time that
        /// does not parse as a long, null included, is written as null; reading a number sets
        /// PickUpEndTime to its text.
        /// </summary>
        [JsonProperty("pick_up_end_time")]
        private long? PickUpEndTimeValue
        {
            get { long v; return long.TryParse(PickUpEndTime, out v) ? v : (long?)null; }
            set { PickUpEndTime = value?.ToString(); }
        }
    }
}
