/*
 * Size chart reference holding only an id string.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class SizeChart
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
