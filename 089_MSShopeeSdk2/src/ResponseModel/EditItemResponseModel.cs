/*
 * Item data returned after an edit. It has the same core fields as AddItemResponseModel, including
 * the RequestModel dimension, pre-order and description types. It has no attributes, price, stock,
 * video, wholesale or seller stock, and it adds item_dangerous as a string.
 */
using MS.Shopee.Sdk2.RequestModel;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class EditItemResponseModel
    {
        public long item_id { get; set; }
        public int category_id { get; set; }
        public string item_name { get; set; }
        public string description { get; set; }
        public Images images { get; set; }
        public double weight { get; set; }
        public MS.Shopee.Sdk2.RequestModel.Dimension dimension { get; set; }
        public List<Logistic_info> logistic_info { get; set; }
        public MS.Shopee.Sdk2.RequestModel.Pre_order pre_order { get; set; }
        public string condition { get; set; }
        public string item_status { get; set; }
        public Brand brand { get; set; }
        public string item_dangerous { get; set; }
        public string description_type { get; set; }
        public MS.Shopee.Sdk2.RequestModel.Description_Info description_info { get; set; }
    }
}
