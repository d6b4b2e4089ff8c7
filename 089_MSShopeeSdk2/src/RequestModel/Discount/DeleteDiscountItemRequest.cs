/*
 * Names a discount, an item and a model, all longs that are 0 when unset.
 */
namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class DeleteDiscountItemRequest
    {
        public long discount_id { get; set; }
        public long item_id { get; set; }
        public long model_id { get; set; }
    }
}
