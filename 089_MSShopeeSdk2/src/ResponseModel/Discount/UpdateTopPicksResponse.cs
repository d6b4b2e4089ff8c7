/*
 * Updated top-picks collection, shaped like the add-top-picks response: id, name, activation flag,
 * and item_list with each item's name, id, current price, inflated price and sales.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class UpdateTopPicksResponse
    {
        public bool is_activated { get; set; }
        public List<Item_List> item_list { get; set; }
        public long top_picks_id { get; set; }
        public string name { get; set; }

        public class Item_List
        {
            public string item_name { get; set; }
            public long item_id { get; set; }
            public double current_price { get; set; }
            public double inflated_price_of_current_price { get; set; }
            public int sales { get; set; }
        }
    }
}
