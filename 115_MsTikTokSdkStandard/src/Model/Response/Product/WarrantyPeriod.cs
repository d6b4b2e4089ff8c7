/*
 * Pairs a warranty period enum value with its description text; the global product detail reply
 * uses the same enum.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum.Product;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class WarrantyPeriod
    {
        [JsonProperty("warranty_id")]
        public WarrantyPeriodEnum WarrantyId { get; set; }
        [JsonProperty("warranty_description")]
        public string WarrantyDescription { get; set; }
    }

}
