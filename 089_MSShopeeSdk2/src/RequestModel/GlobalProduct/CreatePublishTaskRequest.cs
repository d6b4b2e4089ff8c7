/*
 * Targets one global item at a shop id and region, with the listing details carried in
 * PublishTaskItem.
 */
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class CreatePublishTaskRequestModel
    {
        public long global_item_id { get; set; }
        public int shop_id { get; set; }
        public string shop_region { get; set; }
        public PublishTaskItem item { get; set; }
    }

    /// <summary>
    /// original_price and category_id are nullable, so when not set they stay null and can be told
    /// apart from zero.
    /// </summary>
    public class PublishTaskItem
    {
        public string item_name { get; set; }
        public string description { get; set; }
        public string item_status { get; set; }
        public double? original_price { get; set; }
        public Image_id_list image { get; set; }
        public int? category_id { get; set; }
        public List<Attribute> attribute { get; set; }
        /// <summary>
        /// Inside this namespace, Tier_variation and Model mean the classes declared below, not the
        /// same-named ones in MS.Shopee.Sdk2.RequestModel, because C# searches the inner namespace
        /// first.
        /// </summary>
        public List<Tier_variation> tier_variation { get; set; }
        public List<Model> model { get; set; }
        public string size_chart { get; set; }
        public List<Logistic_info> logistic { get; set; }
        public Pre_order pre_order { get; set; }
    }

    public class Option_list
    {
        public string option { get; set; }
        public Image image { get; set; }
    }

    public class Tier_variation
    {
        public string name { get; set; }
        public List<Option_list> option_list { get; set; }
    }

    public class Image
    {
        public string image_id { get; set; }
    }

    /// <summary>
    /// This Model holds only tier_index and a nullable price, with no stock or sku.
    /// </summary>
    public class Model
    {
        public List<int> tier_index { get; set; }
        public double? original_price { get; set; }
    }
}
