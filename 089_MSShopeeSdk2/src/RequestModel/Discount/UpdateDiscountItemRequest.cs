/*
 * Has the same item and model shape as AddDiscountItemRequest but without the stock fields. Its
 * nested Item_List and Model_List are separate types, so objects built for the add request can't
 * be reused here.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class UpdateDiscountItemRequest
    {
        public long discount_id { get; set; }
        public List<Item_List> item_list { get; set; }

        public class Item_List
        {
            public long item_id { get; set; }
            public int purchase_limit { get; set; }
            public List<Model_List> model_list { get; set; }
            public double? item_promotion_price { get; set; }
        }

        public class Model_List
        {
            public long model_id { get; set; }
            public double model_promotion_price { get; set; }
        }
    }
}
