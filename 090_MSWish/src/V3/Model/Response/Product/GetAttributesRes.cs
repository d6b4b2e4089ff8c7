/*
 * Json.NET shapes for attribute and category responses, mapping snake_case JSON keys onto
 * properties through JsonProperty attributes. Categories nest recursively, with each node keeping
 * its children in its own list.
 */
namespace MS.Wish.V3.Model.Response.Product
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class GetAttributesRes
    {
        [JsonProperty("attributes")]
        public Attribute[] Attributes { get; set; }
    }

    public class Constraint
    {
        [JsonProperty("data_type")]
        public string DataType { get; set; }

        [JsonProperty("data_type_format")]
        public string DataTypeFormat { get; set; }

        [JsonProperty("entry_mode")]
        public string EntryMode { get; set; }

        [JsonProperty("is_variation_attribute")]
        public bool IsVariationAttribute { get; set; }

        [JsonProperty("usage")]
        public string Usage { get; set; }
    }

    public class GetCategoriesRes
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("is_leaf")]
        public bool IsLeaf { get; set; }

        /// <summary>
        /// Each child is another GetCategoriesRes, so one nested JSON document deserializes into a
        /// whole category tree of any depth.
        /// </summary>
        [JsonProperty("subcategories")]
        public List<GetCategoriesRes> Subcategories { get; set; }
    }
}
