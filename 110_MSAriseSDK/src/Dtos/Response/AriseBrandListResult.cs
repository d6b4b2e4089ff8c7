namespace MS.Arise.SDK.Dtos.Response
{
	/// <summary>
	/// One brand entry.
	/// </summary>
	public class AriseBrandListResult
	{
		/// <summary>
		/// 品牌名称
		/// </summary>
		public string brand_name { get; set; }
		/// <summary>
		/// 品牌id
		/// </summary>
		public long brand_id { get; set; }
		/// <summary>
		/// 商越渠道id
		/// </summary>
		public string channel { get; set; }
	}
}
