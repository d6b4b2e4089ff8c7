/*
 * Price update for one global product, carrying a list of SKU id and price pairs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class UpdateGlobalPriceRequest
    {
        [JsonProperty("global_product_id")]
        public string GlobalProductId { get; set; }
        [JsonProperty("skus")]
        public List<SkusPriceItem> Skus { get; set; }
    }
}
