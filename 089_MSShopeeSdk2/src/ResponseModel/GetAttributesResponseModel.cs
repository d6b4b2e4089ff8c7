/*
 * Attribute definitions for a category. Each has its names, whether it is mandatory, input and
 * format rules, units and allowed values. A value can list the parent attribute values or brands
 * it depends on.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetAttributesResponseModel
    {
        public List<AttributeList> attribute_list { get; set; }
    }
    public class AttributeList
    {
        /// <summary>
        /// Attribute ids are long here but int in the Attributes type used by AddItemResponseModel.
        /// </summary>
        public long attribute_id { get; set; }
        public string original_attribute_name { get; set; }
        public string display_attribute_name { get; set; }
        public bool is_mandatory { get; set; }
        public string input_validation_type { get; set; }
        public string format_type { get; set; }
        public string date_format_type { get; set; }
        public string input_type { get; set; }
        public List<string> attribute_unit { get; set; }
        public List<AttributeValueList> attribute_value_list { get; set; }
    }
    public class AttributeValueList
    {
        public int value_id { get; set; }
        public string original_value_name { get; set; }
        public string display_value_name { get; set; }
        public string value_unit { get; set; }
        public List<parent_attribute_list> parent_attribute_list { get; set; }
        public List<parent_brand_list> parent_brand_list { get; set; }
    }
    public class parent_attribute_list
    {
        /// <summary>
        /// Each entry pairs a parent attribute id with one of that attribute's value ids.
        /// </summary>
        public int parent_attribute_id { get; set; }
        public int parent_value_id { get; set; }
    }
    public class parent_brand_list
    {
        public int parent_brand_id { get; set; }
    }
}
