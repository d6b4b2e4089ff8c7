/*
 * Describes one SKU that failed in a global product operation: a string code and message, the
 * global and local SKU ids as longs, and the region.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class FailedSkusItem
    {
        [JsonProperty("failed_code")]
        public string FailedCode { get; set; }

        [JsonProperty("failed_msg")]
        public string FailedMsg { get; set; }

        /// <summary>
        /// Both ids are non-nullable longs, so they read as 0 when absent.
        /// </summary>
        [JsonProperty("global_sku_id")]
        public long GlobalSkuId { get; set; }

        [JsonProperty("local_sku_id")]
        public long LocalSkuId { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }
    }
}
