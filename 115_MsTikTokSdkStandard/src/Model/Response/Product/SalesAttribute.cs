/*
 * Pairs an attribute id with a chosen value id, both kept as strings.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class SalesAttribute
    {
        [JsonProperty("attribute_id")]
        public string AttributeId { get; set; }
        [JsonProperty("value_id")]
        public string ValueId { get; set; }
    }
}
