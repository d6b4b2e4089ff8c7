/*
 * Holds a reason string plus an array of sub-reason strings, which is null when absent.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class QCReason
    {
        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("sub_reasons")]
        public string[] SubReasons { get; set; }
    }
}
