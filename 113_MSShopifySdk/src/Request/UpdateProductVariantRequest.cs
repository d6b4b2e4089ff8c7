/*
 * Request body wrapping a single variant update under the variant key.
 */
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
	public class UpdateProductVariantRequest
	{
		public VariantInfo3 variant { get; set; }
	}
}
