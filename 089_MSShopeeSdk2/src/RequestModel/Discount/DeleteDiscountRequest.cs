/*
 * Names the discount to delete by its numeric id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class DeleteDiscountRequest
    {
        public long discount_id { get; set; }
    }
}
