/*
 * Models returned after adding variants. Each Model carries its tier indexes, ids, stock and price
 * details, and GetModelListResponseModel reuses the same type.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class AddModelResponseModel
    {
        public List<Model> model { get; set; }
    }

    public class Model
    {
        public List<int> tier_index { get; set; }
        public long promotion_id { get; set; }
        public long model_id { get; set; }
        public int normal_stock { get; set; }
        public double original_price { get; set; }
        public List<Stock_info> stock_info { get; set; }
        public List<Price_info> price_info { get; set; }
        public string model_sku { get; set; }
        public StockInfoV2 stock_info_v2 { get; set; }
    }
}
