/*
 * Response for an updated discount: its id and the modify_time value.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class UpdateDiscountResponse
    {
        public long discount_id { get; set; }
        public long modify_time { get; set; }
    }
}
