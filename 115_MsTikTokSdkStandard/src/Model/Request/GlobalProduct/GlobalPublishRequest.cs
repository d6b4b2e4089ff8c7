/*
 * Pairs a global product id with a list of per-region shop entries, each a PublishableShopsItem.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class GlobalPublishRequest
    {
        [JsonProperty("global_product_id")]
        public string GlobalProductId { get; set; }
        [JsonProperty("publishable_shops")]
        public List<PublishableShopsItem> PublishableShops { get; set; }
    }
}
