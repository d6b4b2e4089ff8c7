/*
 * Adds nothing to PageNoRequest, so it holds just page_no and page_size.
 */
namespace MS.Shopee.Sdk2.RequestModel.ShopCategory
{
    public class GetShopCategoryListRequest : PageNoRequest
    {

    }
}
