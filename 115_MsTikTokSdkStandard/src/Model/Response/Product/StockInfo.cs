/*
 * Holds the available stock count for one warehouse id; an absent count reads as 0.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class StockInfo
    {
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }
        [JsonProperty("available_stock")]
        public int AvailableStock { get; set; }
    }
}
