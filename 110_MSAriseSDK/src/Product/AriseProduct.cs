/*
 * Response wrapper for the single-product query, holding one AriseProductInfo.
 */
using MS.Arise.SDK.Api;

namespace MS.Arise.SDK.Product
{
	public class AriseProduct
	{
		public AriseProductInfo product { get; set; }
	}
}
