/*
 * Lists items, each with an unlist flag; a flag left unset is false.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class UnlistItemRequestModel
    {
        public List<Item_list> item_list { get; set; }
    }

    public class Item_list
    {
        public long item_id { get; set; }
        public bool unlist { get; set; }
    }
}
