/*
 * Result of removing items from a discount: the discount_id plus error_list, giving item id, model
 * id and failure text for each entry that failed.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class DeleteDiscountItemResponse
    {
        public long discount_id { get; set; }
        public List<Error_List> error_list { get; set; }
        public class Error_List
        {
            public long item_id { get; set; }
            public long model_id { get; set; }
            public string fail_message { get; set; }
            public string fail_error { get; set; }
        }
    }
}
