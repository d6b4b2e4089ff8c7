/*
 * Describes a new global product: its category, name, description, sku, images, price, stock,
 * weight, size, pre-order, brand and attributes.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class AddGlobalItemRequestModel
    {
        public int category_id { get; set; }
        public string global_item_name { get; set; }
        public string description { get; set; }
        public string global_item_sku { get; set; }
        public Image_id_list image { get; set; }
        /// <summary>
        /// original_price, normal_stock and weight are non-nullable here, so when unset they hold
        /// 0, unlike the nullable versions in UpdateGlobalItemRequestModel.
        /// </summary>
        public double original_price { get; set; }
        public int normal_stock { get; set; }
        public double weight { get; set; }
        public Dimension dimension { get; set; }
        public GlobalPreOrder pre_order { get; set; }
        public string condition { get; set; }
        public List<string> video_upload_id { get; set; }
        public Brand brand { get; set; }
        public List<Attribute_list> attribute_list { get; set; }

        public string description_type { get; set; }
        public Description_Info description_info { get; set; }
    }

    /// <summary>
    /// Wraps a list of image ids; PublishTaskItem and UpdateGlobalItemRequestModel also use this
    /// type for their image field.
    /// </summary>
    public class Image_id_list
    {
        public List<string> image_id_list { get; set; }
    }
}
