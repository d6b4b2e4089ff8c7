/*
 * One page of discounts, each with its id, name, status string, and start and end times as longs;
 * more is a bool flag for further pages.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class GetDiscountListResponse
    {
        public List<Discount_List> discount_list { get; set; }
        public bool more { get; set; }
        public class Discount_List
        {
            public string status { get; set; }
            public string discount_name { get; set; }
            public long start_time { get; set; }
            public long discount_id { get; set; }
            public long end_time { get; set; }
        }
    }
}
