/*
 * One product attribute: its id string and a list of values under attribute_values.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class ProductAttributesItem
    {
        [JsonProperty("attribute_id")]
        public string AttributeId { get; set; }
        [JsonProperty("attribute_values")]
        public List<AttributeValuesItem> AttributeValues { get; set; }
    }
}
