/*
 * SKU shape that adds a single stock_info object and an original price string to the shared SKU
 * fields from SkusItemBase.
 */
using Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class SkuItemDetail : SkusItemBase
    {
        [JsonProperty("stock_info")]
        public StockInfo StockInfo { get; set; }
        [JsonProperty("original_price")]
        public string OriginalPrice { get; set; }
    }
}
