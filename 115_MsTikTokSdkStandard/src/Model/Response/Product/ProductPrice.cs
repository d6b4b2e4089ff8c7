/*
 * Models a product price with its currency code.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class ProductPrice
    {
        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("original_price")]
        public decimal OriginalPrice { get; set; }

        /// <summary>
        /// Nullable, so a missing VAT-inclusive price stays null, while OriginalPrice defaults to
        /// 0.
        /// </summary>
        [JsonProperty("price_include_vat")]
        public decimal? PriceIncludeVat { get; set; }
    }

}
