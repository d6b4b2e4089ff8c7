/*
 * Sets prices for models of one item, with one Price_list entry per model id.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class UpdatePriceRequestModel
    {
        public long item_id { get; set; }
        public List<Price_list> price_list { get; set; }
    }

    public class Price_list
    {
        public long model_id { get; set; }
        public double original_price { get; set; }
    }
}
