/*
 * Response holding the id of the discount that was created.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class AddDiscountResponse
    {
        public long discount_id { get; set; }
    }
}
