/*
 * Pairs a global item id with tier variations and GlobalModel entries; Tier_variation here means
 * the GlobalProduct class.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class InitTierVariationRequestModel
    {
        public List<Tier_variation> tier_variation { get; set; }
        public long global_item_id { get; set; }
        public List<GlobalModel> global_model { get; set; }
    }
}
