/*
 * One discount's status, name, id, and int start and end times, together with its discounted
 * items. Each item has prices, a purchase limit, stock and per-model entries.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class DiscountDetailResponseModel
    {
        public string status { get; set; }
        public string discount_name { get; set; }
        public List<Itemlist> item_list { get; set; }
        public int start_time { get; set; }
        public int discount_id { get; set; }
        public int end_time { get; set; }
        public bool more { get; set; }
    }
    /// <summary>
    /// One discounted item. Its original and promotion prices are doubles.
    /// </summary>
    public class Itemlist
    {
        public double item_promotion_price { get; set; }
        public string item_name { get; set; }
        /// <summary>
        /// Model entries reuse the type nested in Discount.GetDiscountResponse.
        /// </summary>
        public List<Discount.GetDiscountResponse.Model_List> model_list { get; set; }
        /// <summary>
        /// Item ids are long, while discount ids here are int.
        /// </summary>
        public long item_id { get; set; }
        public int purchase_limit { get; set; }
        public double item_original_price { get; set; }
        public int normal_stock { get; set; }
        public double item_inflated_price_of_original_price { get; set; }
        public double item_inflated_price_of_promotion_price { get; set; }
    }
}
