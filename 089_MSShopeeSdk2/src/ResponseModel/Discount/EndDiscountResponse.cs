/*
 * Response for an ended discount: its id and modify_time as a long.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class EndDiscountResponse
    {
        public long discount_id { get; set; }
        public long modify_time { get; set; }
    }
}
