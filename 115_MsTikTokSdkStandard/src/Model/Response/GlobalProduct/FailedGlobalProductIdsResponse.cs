/*
 * Holds ids of global products listed under failed_global_product_ids, kept as strings.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class FailedGlobalProductIdsResponse
    {
        [JsonProperty("failed_global_product_ids")]
        public string[] FailedProductIds { get; set; }
    }
}
