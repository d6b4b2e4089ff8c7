/*
 * Request model holding a package id, a tracking number and a provider id as strings, under the
 * JSON names in their attributes.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Fulfillment
{
    public class UpdatePackageShippingInfoReq
    {
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }
        [JsonProperty("provider_id")]
        public string ProviderId { get; set; }
    }
}
