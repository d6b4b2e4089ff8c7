/*
 * Holds a top-picks id plus the same name, item id list and activation flag as AddTopPicksRequest.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class UpdateTopPicksRequest
    {
        public long top_picks_id { get; set; }
        public string name { get; set; }
        public List<long> item_id_list { get; set; }
        public bool is_activated { get; set; }
    }
}
