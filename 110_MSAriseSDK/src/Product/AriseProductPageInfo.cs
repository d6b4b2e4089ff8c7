namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// One page of the product list response.
	/// </summary>
	public class AriseProductPageInfo
	{
		/// <summary>
		/// æ€»é¡µç 
		/// </summary>
		public int total_page { get; set; }
		/// <summary>
		/// æ¯é¡µå¤§å°
		/// </summary>
		public int page_size { get; set; }
		/// <summary>
		/// å•†å“æ•°é‡
		/// </summary>
		public int total_count { get; set; }
		/// <summary>
		/// å½“å‰é¡µç 
		/// </summary>
		public int current_page { get; set; }
		/// <summary>
		/// Rows on this page. It can be null or empty when nothing matches.
		/// </summary>
		public AriseProductPageListInfo[] product_list { get; set; }
	}
}
