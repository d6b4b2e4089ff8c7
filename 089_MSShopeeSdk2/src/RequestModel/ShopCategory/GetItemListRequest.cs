/*
 * Pages the items of one shop category by page number.
 */
namespace MS.Shopee.Sdk2.RequestModel.ShopCategory
{
    public class GetItemListRequest : PageNoRequest
    {
        public int shop_category_id { get; set; }
    }
}
