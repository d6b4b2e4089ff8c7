/*
 * Request body for editing an existing item identified by item_id, with the same kinds of fields
 * as the add-item request. It also declares the Attribute and Pre_order types, and the add-item
 * request uses this Pre_order.
 */
namespace MS.Shopee.Sdk2.RequestModel
{
    using System.Collections.Generic;

    public class EditItemRequestModel
    {
        public string description { get; set; }
        public List<Attribute> attribute_list { get; set; }
        public string item_sku { get; set; }
        public string condition { get; set; }
        public Pre_order pre_order { get; set; }
        public string item_name { get; set; }
        /// <summary>
        /// category_id and weight are nullable, so they can be left null, unlike item_id and the
        /// other value-type fields, which always carry a number, 0 when unset.
        /// </summary>
        public int? category_id { get; set; }
        public long item_id { get; set; }
        public List<Logistic_info> logistic_info { get; set; }
        public double? weight { get; set; }
        public List<Whole_sale> wholesale { get; set; }
        public string item_status { get; set; }
        public Image_list image { get; set; }
        public Dimension dimension { get; set; }
        public Brand brand { get; set; }
        public List<string> video_upload_id { get; set; }
        /// <summary>
        /// item_dangerous is a string here but an int in the add-item request.
        /// </summary>
        public string item_dangerous { get; set; }
        public string description_type { get; set; }
        public Description_Info description_info { get; set; }
    }

    public class Attribute
    {
        public int attribute_id { get; set; }
        public List<Attribute_value_list> attribute_value_list { get; set; }
    }

    public class Pre_order
    {
        public bool is_pre_order { get; set; }
        public int days_to_ship { get; set; }
    }
}
