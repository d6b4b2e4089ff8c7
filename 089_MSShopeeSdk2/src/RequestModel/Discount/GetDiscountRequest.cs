/*
 * Names one discount; page_no and page_size come from PageNoRequest.
 */
namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class GetDiscountRequest: PageNoRequest
    {
        public long discount_id { get; set; }
    }
}
