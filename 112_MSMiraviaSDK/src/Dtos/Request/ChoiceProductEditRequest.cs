/*
 * Models the product tree used to edit a selection-center product: the request adds one product
 * payload to the seller and channel header inherited from ChoiceProduct. The payload splits into
 * product properties, multimedia, basic info, SKUs with their own property lists, package size,
 * per-locale detail text and extra qualification data. The post request reuses the same payload
 * type.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 编辑选品中心商品
    /// </summary>
    public class ChoiceProductEditRequest : ChoiceProduct
    {
        public one_stop_service_product_dto one_stop_service_product_dto { get; set; }
    }

    public class one_stop_service_product_dto
    {
        /// <summary>
        /// Product-level attributes, each holding an attribute id and name plus a nullable value
        /// id, text value, start and end range and unit.
        /// </summary>
        public Product_Property_List[] product_property_list { get; set; }
        public Multimedia multimedia { get; set; }
        public Product_Info_Dto product_info_dto { get; set; }
        public Product_Sku_List[] product_sku_list { get; set; }
        public Package_Dto package_dto { get; set; }
        public Detail_Source_List[] detail_source_list { get; set; }
        public Product_Ext_Dto product_ext_dto { get; set; }
    }

    public class Multimedia
    {
        /// <summary>
        /// Marketing images carry a URL and a numeric type, while main images are bare URL strings.
        /// </summary>
        public Market_Image_List[] market_image_list { get; set; }
        public string[] main_image_list { get; set; }
        public Video_List[] video_list { get; set; }
    }

    public class Market_Image_List
    {
        public string url { get; set; }
        public long image_type { get; set; }
    }

    public class Video_List
    {
        public string media_type { get; set; }
        public string poster_url { get; set; }
        public long media_id { get; set; }
    }

    public class Product_Info_Dto
    {
        /// <summary>
        /// Titles, one per locale, each as a locale and value pair.
        /// </summary>
        public Subject_List[] subject_list { get; set; }
        public long category_id { get; set; }
        public string locale { get; set; }
        public string currency_code { get; set; }
        /// <summary>
        /// product_id is nullable, so a payload without an id can be built.
        /// </summary>
        public long? product_id { get; set; }
        public string gmt_modified { get; set; }
        public string gmt_create { get; set; }
    }

    public class Subject_List
    {
        public string locale { get; set; }
        public string value { get; set; }
    }

    public class Package_Dto
    {
        /// <summary>
        /// Package fields are nullable or strings, so unset values stay null; width, height, length
        /// and gross weight are text, not numbers.
        /// </summary>
        public uint? lot_num { get; set; }
        public string package_width { get; set; }
        public string package_height { get; set; }
        public string package_length { get; set; }
        public string gross_weight { get; set; }
        public bool? package_type { get; set; }
        public long? product_unit { get; set; }
    }

    public class Product_Ext_Dto
    {
        public string product_type { get; set; }
        public long? msr_eu_id { get; set; }
        /// <summary>
        /// Qualification entries, each a type, key and value triple of strings.
        /// </summary>
        public Aeop_Qualification_Struct_List[] aeop_qualification_struct_list { get; set; }
        public long size_chart_id { get; set; }
        public string[] special_product_type_list { get; set; }
    }

    public class Aeop_Qualification_Struct_List
    {
        public string type { get; set; }
        public string value { get; set; }
        public string key { get; set; }
    }

    public class Product_Property_List
    {
        public long attr_name_id { get; set; }
        public long? attr_value_id { get; set; }
        public string attr_value_unit { get; set; }
        public string attr_name { get; set; }
        public string attr_value_start { get; set; }
        public string attr_value_end { get; set; }
        public string attr_value { get; set; }
    }

    /// <summary>
    /// Each SKU carries its supply price as a string, a string id, a nullable sku_id and the
    /// sku_code, plus its own package size and weight as text.
    /// </summary>
    public class Product_Sku_List
    {
        public Sku_Property_List[] sku_property_list { get; set; }
        public string supply_price { get; set; }
        public string id { get; set; }
        public long? sku_id { get; set; }
        public string sku_code { get; set; }
        public string status { get; set; }
        public string package_width { get; set; }
        public string package_height { get; set; }
        public string package_length { get; set; }
        public string package_weight { get; set; }
    }

    /// <summary>
    /// One variant property of a SKU, linking a property id and value id with their display names
    /// and images.
    /// </summary>
    public class Sku_Property_List
    {
        public string sku_property_value { get; set; }
        public string sku_image { get; set; }
        public string sku_property_name { get; set; }
        public string property_value_definition_name { get; set; }
        public string[] image_url_list { get; set; }
        public long property_value_id { get; set; }
        public long sku_property_id { get; set; }
    }

    /// <summary>
    /// Web and mobile detail text for one locale.
    /// </summary>
    public class Detail_Source_List
    {
        public string mobile_detail { get; set; }
        public string locale { get; set; }
        public string web_detail { get; set; }
    }
}
