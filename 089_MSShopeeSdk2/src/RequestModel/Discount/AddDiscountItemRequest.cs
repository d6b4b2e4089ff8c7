/*
 * Lists items to add to one discount; each Item_List entry has a purchase limit, optional
 * item-level promotion values and a list of per-model promotion prices in Model_List.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class AddDiscountItemRequest
    {
        public long discount_id { get; set; }
        public List<Item_List> item_list { get; set; }

        public class Item_List
        {
            public long item_id { get; set; }
            public int purchase_limit { get; set; }
            public List<Model_List> model_list { get; set; }
            /// <summary>
            /// Nullable, unlike model_promotion_price: an unset item price stays null, while an
            /// unset model price is 0.0.
            /// </summary>
            public double? item_promotion_price { get; set; }
            public int? item_promotion_stock { get; set; }
        }

        public class Model_List
        {
            public long model_id { get; set; }
            public double model_promotion_price { get; set; }
            public int? model_promotion_stock { get; set; }
        }
    }
}
