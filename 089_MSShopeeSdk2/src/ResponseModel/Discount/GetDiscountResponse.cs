/*
 * One discount with its status, name, id, time range and item_list; more is a bool flag beside
 * item_list. Each Item_List carries item-level original and promotion prices, stocks and
 * purchase_limit, plus model_list with the same prices and stocks for each model. The item-level
 * inflated prices are nullable doubles, so they can be null. The model-level inflated prices are
 * plain doubles and default to 0 when not set.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class GetDiscountResponse
    {
        public string status { get; set; }
        public string discount_name { get; set; }
        public List<Item_List> item_list { get; set; }
        public long start_time { get; set; }
        public long discount_id { get; set; }
        public long end_time { get; set; }
        public bool more { get; set; }

        public class Item_List
        {
            public double item_promotion_price { get; set; }
            public string item_name { get; set; }
            public List<Model_List> model_list { get; set; }
            public long item_id { get; set; }
            public int purchase_limit { get; set; }
            public double item_original_price { get; set; }
            public int normal_stock { get; set; }
            public double? item_inflated_price_of_original_price { get; set; }
            public double? item_inflated_price_of_promotion_price { get; set; }
            public int item_promotion_stock { get; set; }
        }

        public class Model_List
        {
            public string model_name { get; set; }
            public int model_normal_stock { get; set; }
            public double model_original_price { get; set; }
            public double model_promotion_price { get; set; }
            public long model_id { get; set; }
            public double model_inflated_price_of_original_price { get; set; }
            public double model_inflated_price_of_promotion_price { get; set; }
            public int model_promotion_stock { get; set; }
        }
    }
}
