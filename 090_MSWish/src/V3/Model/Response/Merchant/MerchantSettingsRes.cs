/*
 * Merchant currency and settings read from JSON by the keys in their JsonProperty attributes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response.Merchant
{
    public class MerchantCurrencySettingsRes
    {
        [JsonProperty("currency_code")]
        public string CurrencyCode { get; set; }
    }

    public class MerchantSettingsRes
    {
        [JsonProperty("currency_code")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// If the key is missing, this stays null rather than an empty list.
        /// </summary>
        [JsonProperty("destination_countries")]
        public List<string> DestinationCountries { get; set; }
    }
}
