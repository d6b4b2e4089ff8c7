/*
 * Sets stock per model of one item; each Stock_list holds normal_stock and a seller_stock list of
 * ResponseModel Stock.
 */
using MS.Shopee.Sdk2.ResponseModel;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class UpdateStockeRequestModel
    {
        public long item_id { get; set; }
        public List<Stock_list> stock_list { get; set; }
    }

    public class Stock_list
    {
        public long model_id { get; set; }
        public int normal_stock { get; set; }
        public List<Stock> seller_stock { get; set; }
    }
}
