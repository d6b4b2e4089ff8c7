/*
 * Filters discounts by a status string and pages by number, without deriving from PageNoRequest.
 */
namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class GetDiscountListRequest
    {
        public string discount_status { get; set; }
        public int page_size { get; set; }
        public int page_no { get; set; }
    }
}
