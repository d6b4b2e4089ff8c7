/*
 * Builds a named top-picks list from item ids; is_activated is false unless set.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class AddTopPicksRequest
    {
        public string name { get; set; }
        public List<long> item_id_list { get; set; }
        public bool is_activated { get; set; }
    }
}
