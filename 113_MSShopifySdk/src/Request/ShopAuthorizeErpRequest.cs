/*
 * Carries a URL and a nonce together as one request object.
 */
namespace MS.Shopify.Sdk.Request
{
    public class ShopAuthorizeErpRequest
    {
        public string Url { get; set; }

        public string Nonce { get; set; }
    }
}
