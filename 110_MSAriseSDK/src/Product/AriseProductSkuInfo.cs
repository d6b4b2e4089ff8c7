namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// Response SKU. It adds the server-assigned id and status to the posted fields.
	/// </summary>
	public class AriseProductSkuInfo : AriseProductPostSkuInfo
	{
		/// <summary>
		/// å•†å“skuid
		/// </summary>
		public long sku_id { get; set; }
		/// <summary>
		/// å•†å“skuçŠ¶æ€
		/// </summary>
		public string status { get; set; }
	}
}
