using MS.Shopify.Sdk.New.Req.Products;
using MS.Shopify.Sdk.New.Res.Products;

namespace MS.Shopify.Sdk.New
{
    public class ShopifyProductsImage : ShopifySuper
    {
        /// <summary>
        /// A null accessToken is passed straight through to the base class.
        /// </summary>
        public ShopifyProductsImage(string storeDomain, string accessToken = null) : base(storeDomain, accessToken)
        {
        }

        public ProductImageRes GetProductsImage(long productId, ProductImageReq data)
        {
            // The query string is built from data's fields and appended after "images.json?";
            // that literal has no space after the question mark.
            var url = $"{_storeApiUrl}products/{productId}/images.json?" + QueryParameterFormatting(data);
            return Get<ProductImageRes>(url);
        }
    }
}
