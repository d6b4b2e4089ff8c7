/*
 * Bag-cancel reply: failures are grouped, each group giving one fail code and message for a list
 * of bag numbers.
 */
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel
{
    public class CancelOrdersBagRes : BagRes
    {
        public List<FailedBag> failed_bags { get; set; }
    }
    public class FailedBag
    {
        public int fail_code { get; set; }
        public List<string> bag_numbers { get; set; }
        public string fail_message { get; set; }
    }
}
