/*
 * SKU shape that adds a price string and a nullable stock count to SkusItemBase.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class SkusItem : SkusItemBase
    {
        [JsonProperty("sku_price")]
        public string SkuPrice { get; set; }
        [JsonProperty("available_stock")]
        public int? AvailableStock { get; set; }
    }
}
