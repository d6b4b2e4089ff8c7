/*
 * Names the discount to end by its numeric id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class EndDiscountRequest
    {
        public long discount_id { get; set; }
    }
}
