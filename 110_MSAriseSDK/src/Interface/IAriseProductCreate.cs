/*
 * Creates a product from an AriseProductPostInfo and returns an AriseProductIdInfo body.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos.Response;
using MS.Arise.SDK.Product;

namespace MS.Arise.SDK.Interface
{
    public interface IAriseProductCreate
    {
        AriseResponse<AriseProductIdInfo> CreateOnlineProduct(AriseProductPostInfo ariseProductPostInfo);
    }
}
