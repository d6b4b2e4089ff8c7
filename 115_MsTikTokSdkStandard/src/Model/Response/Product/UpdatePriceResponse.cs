/*
 * Lists SKU ids the price update reply reports as failed, kept as strings.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class UpdatePriceResponse
    {
        [JsonProperty("failed_sku_ids")]
        public string[] FailedSkuIds { get; set; }
    }
}
