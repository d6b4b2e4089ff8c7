/*
 * Models a stock update reply: each failed SKU id with the warehouse ids where its update failed.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class UpdateStockResponse
    {
        [JsonProperty("failed_skus")]
        public FailedSku[] FailedSkus { get; set; }
    }

    public class FailedSku
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("failed_warehouse_ids")]
        public string[] FailedWarehouseIds { get; set; }
    }

}
