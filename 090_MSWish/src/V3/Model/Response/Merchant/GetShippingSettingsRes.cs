/*
 * Shipping setting returned per country: a country code and whether it is enabled, the same shape
 * as UpdateShippingSettingsReq.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response.Merchant
{
    public class GetShippingSettingsRes
    {
        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
