/*
 * Asks for an HS code forecast from a product's title, image URL, category and attribute list;
 * ProductProperty holds one attribute as a name and a value, each with its id.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class GlobalHscodeForecastQueryRequest
    {
        public string image_url { get; set; }
        public string channel { get; set; }
        public string title { get; set; }
        public long category_id { get; set; }
        public ProductProperty[] product_property_list { get; set; }
    }
    public class ProductProperty
    {
        public long attr_value_id { get; set; }
        public string attr_value { get; set; }
        public long attr_name_id { get; set; }
        public string attr_name { get; set; }
    }
}
