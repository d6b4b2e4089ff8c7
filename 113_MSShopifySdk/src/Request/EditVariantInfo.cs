using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
	/// <summary>
	/// id selects the variant; an unset price is sent as 0.
	/// </summary>
	public class EditVariantInfo
	{
		/// <summary>
		/// 产品变体ID
		/// </summary>
		public long id { get; set; }
		/// <summary>
		/// 价格
		/// </summary>
		public double price { get; set; }
		/// <summary>
		/// SKU
		/// </summary>
		public string sku { get; set; }
	}
}
