/*
 * One publishing target, given as a region string together with the SKU entries to send there.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class PublishableShopsItem
    {
        [JsonProperty("global_product_sku")]
        public List<GlobalProductSkuItem> GlobalProductSku { get; set; }
        [JsonProperty("region")]
        public string Region { get; set; }
    }
}
