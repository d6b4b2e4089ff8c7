/*
 * Result of adding items to a discount: the discount_id, a count, and error_list with one entry
 * for each failed item and model pair.
 */
using MS.Shopee.Sdk2.Converter;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class AddDiscountItemResponse
    {
        public long discount_id { get; set; }
        public int count { get; set; }
        public List<Error_List> error_list { get; set; }
        public class Error_List
        {
            public long item_id { get; set; }
            public long model_id { get; set; }
            /// <summary>
            /// fail_message is read and written through MessageTranslateConverter rather than plain
            /// string handling.
            /// </summary>
            [Newtonsoft.Json.JsonConverter(typeof(MessageTranslateConverter))]
            public string fail_message { get; set; }
            public string fail_error { get; set; }
        }
    }
}
