/*
 * One SKU entry for publishing: its id, warehouse id and original price as strings, plus a stock
 * count that is nullable and can stay unset.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class GlobalProductSkuItem
    {
        [JsonProperty("available_stock")]
        public int? AvailableStock { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("original_price")]
        public string OriginalPrice { get; set; }
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }
    }
}
