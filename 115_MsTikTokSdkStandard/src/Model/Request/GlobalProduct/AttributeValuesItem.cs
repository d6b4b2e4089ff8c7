/*
 * Holds one attribute value for a global product request, mapped by Newtonsoft.Json to a value_id
 * and value_name pair.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class AttributeValuesItem
    {
        [JsonProperty("value_id")]
        public string ValueId { get; set; }

        [JsonProperty("value_name")]
        public string ValueName { get; set; }
    }
}
