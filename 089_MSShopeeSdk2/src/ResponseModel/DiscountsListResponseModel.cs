/*
 * Summaries of discounts, each with the same status, name, id and time fields as
 * DiscountDetailResponseModel but without its items.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class DiscountsListResponseModel
    {
        public List<Discount_list> discount_list { get; set; }
    }
    public class Discount_list
    {
        public string status { get; set; }
        public string discount_name { get; set; }
        public int start_time { get; set; }
        public int discount_id { get; set; }
        public int end_time { get; set; }
    }
}
