/*
 * Bag query reply: each bag lists its logistics order codes, bag number, and numeric state with
 * its display name.
 */
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel
{
    public class QueryOrderBagRes : BagRes
    {
        public List<QueryOrderBag> bags { get; set; }
    }
    public class QueryOrderBag
    {
        public List<string> logistics_order_codes { get; set; }
        public string bag_number { get; set; }
        public int state { get; set; }
        public string state_name { get; set; }
    }
}
