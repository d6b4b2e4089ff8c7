/*
 * Describes the body of an add-item request as settable properties with no logic: name,
 * description, category, brand, price, stock, weight, package dimension, logistics channels,
 * wholesale tiers, attributes, images, videos, pre-order and an optional field-based extended
 * description. The nested types declared here are shared by name with the edit-item request in the
 * same namespace. Any rule on values rests with the code that fills or reads the object. Unset
 * numbers and flags stay at 0 or false, and unset references stay null.
 */
namespace MS.Shopee.Sdk2.RequestModel
{
    using MS.Shopee.Sdk2.ResponseModel;
    using System.Collections.Generic;

    public class AddItemRequestModel
    {
        public string item_sku { get; set; }
        public string condition { get; set; }
        public int item_dangerous { get; set; }
        /// <summary>
        /// Each Whole_sale entry gives a unit_price with min_count and max_count bounds; nothing in
        /// this class checks that the bounds are ordered.
        /// </summary>
        public List<Whole_sale> wholesale { get; set; }
        public string description { get; set; }
        public string item_name { get; set; }
        public int category_id { get; set; }
        public Brand brand { get; set; }
        public List<Logistic_info> logistic_info { get; set; }
        public double weight { get; set; }
        public string item_status { get; set; }
        public Image_list image { get; set; }
        public Dimension dimension { get; set; }
        public List<Attribute_list> attribute_list { get; set; }
        public double original_price { get; set; }
        public int normal_stock { get; set; }
        public Pre_order pre_order { get; set; }
        public List<string> video_upload_id { get; set; }
        public List<Stock> seller_stock { get; set; }
        public string description_type { get; set; }
        public Description_Info description_info { get; set; }
    }

    public class Description_Info
    {
        public Extended_Description extended_description { get; set; }
    }
    public class Extended_Description
    {
        /// <summary>
        /// Each Field_List has a field_type string plus both a text and an image_info slot, and
        /// either slot may be left null.
        /// </summary>
        public Field_List[] field_list { get; set; }
    }
    public class Field_List
    {
        public string field_type { get; set; }
        public string text { get; set; }
        public Image_Info image_info { get; set; }
    }
    public class Image_Info
    {
        public string image_id { get; set; }
        public string image_url { get; set; }
    }
    public class Brand
    {
        // you can get brand_id_list from v2.product.get_brand_list
        public long brand_id { get; set; }
        public string original_brand_name { get; set; }

    }

    public class Logistic_info
    {
        /// <summary>
        /// size_id and logistic_id are nullable, so an entry can leave them null, while
        /// shipping_fee, enabled and is_free always hold a value.
        /// </summary>
        public long? size_id { get; set; }
        public double shipping_fee { get; set; }
        public bool enabled { get; set; }
        public bool is_free { get; set; }
        public long? logistic_id { get; set; }

    }
    public class Dimension
    {
        public double package_height { get; set; }
        public double package_length { get; set; }
        public double package_width { get; set; }
    }

    public class Attribute_value_list
    {
        public int value_id { get; set; }
        public string original_value_name { get; set; }
        public string value_unit { get; set; }
    }

    public class Whole_sale
    {
        public int max_count { get; set; }
        public double unit_price { get; set; }
        public int min_count { get; set; }
    }

    /// <summary>
    /// Same shape as Attribute in the edit-item request, but a separate type.
    /// </summary>
    public class Attribute_list
    {
        public int attribute_id { get; set; }
        public List<Attribute_value_list> attribute_value_list { get; set; }
    }

}
