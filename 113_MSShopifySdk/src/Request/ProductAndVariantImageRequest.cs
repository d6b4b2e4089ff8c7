/*
 * Request body wrapping one image, with its variant links, under image.
 */
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
	public class ProductAndVariantImageRequest
	{
		public ProductAndVariantImageInfo image { get; set; }
	}
}
