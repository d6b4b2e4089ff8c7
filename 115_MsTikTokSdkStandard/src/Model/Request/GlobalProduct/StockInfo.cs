/*
 * A single stock count as a plain int, so it is 0 when unset.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class StockInfo
    {
        [JsonProperty("available_stock")]
        public int AvailableStock { get; set; }
    }
}
