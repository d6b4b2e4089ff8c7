/*
 * Request types for an item's variations: tier variations made of options with images, and models
 * that carry stock, price and sku.
 */
using MS.Shopee.Sdk2.ResponseModel;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class Wholesale
    {
        public int max_count { get; set; }
        public double unit_price { get; set; }
        public int min_count { get; set; }
        public double inflated_price_of_unit_price { get; set; }
    }

    public class Image_list
    {
        public List<string> image_id_list { get; set; }
    }

    public class InitVariationsRequestModel
    {
        public long item_id { get; set; }
        public List<Tier_variationReq> tier_variation { get; set; }
        public List<Model> model { get; set; }
    }

    /// <summary>
    /// Option_listRes and Option_listReq have the same members but are distinct types, so a list of
    /// one can't be assigned where the other is expected.
    /// </summary>
    public class Option_listRes
    {
        public string option { get; set; }
        public ImageInfo image { get; set; }
    }
    public class Option_listReq
    {
        public string option { get; set; }
        public ImageInfo image { get; set; }
    }
    /// <summary>
    /// InitVariationsRequestModel and UpdateVariationsRequestModel both use this type for their
    /// tier_variation lists.
    /// </summary>
    public class Tier_variationReq
    {
        public string name { get; set; }
        public List<Option_listReq> option_list { get; set; }
    }

    public class Tier_variation
    {
        public string name { get; set; }
        public List<Option_listRes> option_list { get; set; }
    }
    

    /// <summary>
    /// This is the Model that InitVariationsRequestModel uses; the GlobalProduct namespace declares
    /// its own Model with fewer fields.
    /// </summary>
    public class Model
    {
        public List<int> tier_index { get; set; }
        public int normal_stock { get; set; }
        public double original_price { get; set; }
        public string model_sku { get; set; }
        /// <summary>
        /// Stock comes from the ResponseModel namespace imported above.
        /// </summary>
        public List<Stock> seller_stock { get; set; }
    }

}
