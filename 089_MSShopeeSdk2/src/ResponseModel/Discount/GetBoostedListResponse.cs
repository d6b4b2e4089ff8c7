/*
 * Boosted items, each with its id and cool_down_second, a count of seconds held as an int.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class GetBoostedListResponse
    {
        public List<Item_List> item_list { get; set; }
        public class Item_List
        {
            public long item_id { get; set; }
            public int cool_down_second { get; set; }
        }
    }
}
