/*
 * Offset paging from OffsetRequest plus a long category id and an int status.
 */
namespace MS.Shopee.Sdk2.RequestModel.Product
{
    public class GetBrandListRequest : OffsetRequest
    {
        public long category_id { get; set; }
        public int status { get; set; }
    }
}
