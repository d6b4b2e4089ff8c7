/*
 * Shapes deserialized from an add-item reply: the item's ids, name, description, attributes,
 * price, stock, images, weight, logistics, variants and description details. Attributes and
 * Video_info are defined here, and other parts come from shared model types.
 */
using MS.Shopee.Sdk2.RequestModel;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class AddItemResponseModel
    {
        public long item_id { get; set; }
        public int category_id { get; set; }
        public string item_name { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Each Attributes entry pairs an attribute id with its chosen values.
        /// </summary>
        public List<Attributes> attributes { get; set; }
        public Price_info price_info { get; set; }
        public Stock_info stock_info { get; set; }
        public Images images { get; set; }
        public double weight { get; set; }
        /// <summary>
        /// Dimension, Pre_order, Wholesale and Description_Info are named in full so that the
        /// RequestModel types are used.
        /// </summary>
        public MS.Shopee.Sdk2.RequestModel.Dimension dimension { get; set; }
        public List<Logistic_info> logistic_info { get; set; }
        public MS.Shopee.Sdk2.RequestModel.Pre_order pre_order { get; set; }
        public string condition { get; set; }
        public string item_status { get; set; }
        public Brand brand { get; set; }
        public List<Video_info> video_info { get; set; }
        public List<MS.Shopee.Sdk2.RequestModel.Wholesale> wholesale { get; set; }
        public List<Stock> seller_stock { get; set; }
        public string description_type { get; set; }
        public MS.Shopee.Sdk2.RequestModel.Description_Info description_info { get; set; }
    }

    public class Video_info
    {
        public string video_url { get; set; }
        public string thumbnail_url { get; set; }
        public int duration { get; set; }
    }

    public class Attributes
    {
        public int attribute_id { get; set; }
        public List<Attribute_value_list> attribute_value_list { get; set; }
    }
}
