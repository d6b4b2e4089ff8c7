/*
 * Holds one item's tier variations using the Tier_variationReq type.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class UpdateVariationsRequestModel
    {
        public long item_id { get; set; }
        public List<Tier_variationReq> tier_variation { get; set; }
    }
}
