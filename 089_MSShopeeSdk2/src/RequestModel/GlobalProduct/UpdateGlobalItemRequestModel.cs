/*
 * Holds changes to a global item by id; the number fields are nullable, so unset ones stay null
 * instead of 0.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class UpdateGlobalItemRequestModel
    {
        /// <summary>
        /// The only non-nullable number field: when unset it is 0, not null.
        /// </summary>
        public long global_item_id { get; set; }
        public int? category_id { get; set; }
        public string global_item_name { get; set; }
        public string description { get; set; }
        public string global_item_sku { get; set; }
        public Image_id_list image { get; set; }
        public double? original_price { get; set; }
        public int? normal_stock { get; set; }
        public double? weight { get; set; }
        /// <summary>
        /// Reference fields such as dimension, pre_order, brand and the lists are null when not
        /// set, like the nullable numbers.
        /// </summary>
        public Dimension dimension { get; set; }
        public GlobalPreOrder pre_order { get; set; }
        public string condition { get; set; }
        public List<string> video_upload_id { get; set; }
        public Brand brand { get; set; }
        public List<Attribute_list> attribute_list { get; set; }
        public string description_type { get; set; }
        public Description_Info description_info { get; set; }
    }
}
