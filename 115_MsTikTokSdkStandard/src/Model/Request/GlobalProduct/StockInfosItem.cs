/*
 * Stock count for one warehouse; the count is nullable, so it can stay unset.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class StockInfosItem
    {
        [JsonProperty("available_stock")]
        public int? AvailableStock { get; set; }
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }
    }

}
