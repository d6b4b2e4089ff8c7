/*
 * One global model with price, sku, stock and a tier_index list; AddGlobalModelRequestModel and
 * InitTierVariationRequestModel both use it.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class GlobalModel
    {
        public double original_price { get; set; }
        public string global_model_sku { get; set; }
        public int normal_stock { get; set; }
        public List<int> tier_index { get; set; }
    }
}
