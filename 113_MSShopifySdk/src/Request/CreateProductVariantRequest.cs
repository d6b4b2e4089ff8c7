/*
 * Request body wrapping a single variant under the variant key.
 */
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
    public class CreateProductVariantRequest
    {
        public VariantInfo2 variant { get; set; }
    }
}
