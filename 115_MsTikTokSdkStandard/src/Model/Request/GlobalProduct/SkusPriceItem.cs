/*
 * Pairs a SKU id with its original price, both held as strings.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class SkusPriceItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("original_price")]
        public string OriginalPrice { get; set; }
    }
}
