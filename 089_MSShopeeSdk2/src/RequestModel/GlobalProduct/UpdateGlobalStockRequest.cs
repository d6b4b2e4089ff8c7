/*
 * Sets normal stock for models of one global item, with one GlobalStockList entry per model id.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class UpdateGlobalStockRequestModel
    {
        public long global_item_id { get; set; }
        public List<GlobalStockList> stock_list { get; set; }
    }

    public class GlobalStockList
    {
        public int normal_stock { get; set; }
        public long global_model_id { get; set; }
    }
}
