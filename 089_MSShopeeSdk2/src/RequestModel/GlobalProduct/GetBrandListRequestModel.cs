/*
 * Pages brands by int offset for one category and status. Unlike Product.GetBrandListRequest, it
 * holds category_id as an int.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class GetBrandListRequestModel
    {
        public int offset { get; set; }
        public int page_size { get; set; }
        public int category_id { get; set; }
        public int status { get; set; }
    }
}
