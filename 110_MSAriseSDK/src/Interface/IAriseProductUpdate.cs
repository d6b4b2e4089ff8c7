/*
 * Product changes. SetOnline switches a batch of products to the given status and reports results
 * per product, while price, stock and full updates each act on one product.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;

namespace MS.Arise.SDK.Interface
{
    public interface IAriseProductUpdate
    {
        AriseResponse<AriseSetStatusResult> SetOnline(AriseSetStatusRequest request, AriseSetStatusEnum setStatusEnum);
        AriseResponse<AriseProductIdInfo> SetPrice(AriseSetPriceRequest request);
        AriseResponse<AriseProductIdInfo> SetStock(AriseSetStockRequest request);
        AriseResponse<AriseProductIdInfo> Update(AriseUpdateRequest request);
    }
}
