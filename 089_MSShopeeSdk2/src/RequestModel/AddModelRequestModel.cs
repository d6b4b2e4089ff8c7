/*
 * Request body that adds models to an existing item named by item_id; each Model_list entry gives
 * tier_index positions plus its own price, stock, SKU and seller stock.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class AddModelRequestModel
    {
        public long item_id { get; set; }
        public List<Model_list> model_list { get; set; }
    }

    public class Model_list
    {
        public List<int> tier_index { get; set; }
        public int normal_stock { get; set; }
        public double original_price { get; set; }
        public string model_sku { get; set; }
        public List<MS.Shopee.Sdk2.ResponseModel.Stock> seller_stock { get; set; }
    }
}
