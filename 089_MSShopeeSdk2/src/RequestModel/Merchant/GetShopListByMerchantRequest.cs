/*
 * Pages a merchant's shops by page number and page size.
 */
namespace MS.Shopee.Sdk2.RequestModel.Merchant
{
    public class GetShopListByMerchantRequest
    {
        public int page_no { get; set; }
        public int page_size { get; set; }
    }
}
