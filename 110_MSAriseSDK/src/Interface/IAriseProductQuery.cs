/*
 * Query is overloaded: a product-id request returns one product, and a page request returns one
 * page of products.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Product;

namespace MS.Arise.SDK.Interface
{
    public interface IAriseProductQuery
    {
        AriseResponse<AriseProduct> Query(AriseQueryRequest ariseQueryRequest);
        AriseResponse<AriseProductPageInfo> Query(AriseQueryPageRequest ariseQueryPageRequest);
    }
}
