/*
 * Response for a deleted discount: its id and modify_time as a long.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class DeleteDiscountResponse
    {
        public long modify_time { get; set; }
        public long discount_id { get; set; }
    }
}
