/*
 * Holds tier variations for one global item, with no model entries.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class UpdateTierVariationRequestModel
    {
        public List<Tier_variation> tier_variation { get; set; }
        public long global_item_id { get; set; }
    }
}
