/*
 * Bag-creation reply: bag number and label link, plus failed orders as a map from key to string
 * list.
 */
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel
{
    public class CreateOrdersBagRes : BagRes
    {
        public string bag_number { get; set; }
        public string label_url { get; set; }
        public Dictionary<string, List<string>> failed_logistics_orders { get; set; }
    }
}
