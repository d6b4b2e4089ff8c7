/*
 * One sales attribute of a SKU: attribute id and name, a value id, a custom value text and an
 * optional SKU image, all mapped to their JSON names.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class SalesAttributesItem
    {
        [JsonProperty("attribute_id")]
        public string AttributeId { get; set; }
        [JsonProperty("attribute_name")]
        public string AttributeName { get; set; }
        [JsonProperty("custom_value")]
        public string CustomValue { get; set; }
        [JsonProperty("sku_img")]
        public SkuImg SkuImg { get; set; }
        [JsonProperty("value_id")]
        public string ValueId { get; set; }
    }
}
