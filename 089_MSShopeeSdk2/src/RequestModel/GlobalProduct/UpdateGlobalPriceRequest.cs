/*
 * Sets prices for models of one global item, with one GlobalPriceItem per model id.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class UpdateGlobalPriceRequestModel
    {
        public long global_item_id { get; set; }
        public List<GlobalPriceItem> price_list { get; set; }
    }

    public class GlobalPriceItem
    {
        public long global_model_id { get; set; }
        public double original_price { get; set; }
    }
}
