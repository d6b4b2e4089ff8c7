/*
 * One entry of the list MerchantAPI.UpdateShippingSettings sends, switching shipping to one
 * country code on or off.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Merchant
{
    public class UpdateShippingSettingsReq
    {
        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
