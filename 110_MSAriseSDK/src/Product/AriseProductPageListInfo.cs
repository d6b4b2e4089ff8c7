using System;


namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// Summary row in the product list. It holds a price range and total stock, not SKU detail.
	/// </summary>
	public class AriseProductPageListInfo
	{
		/// <summary>
		/// Nullable so an absent time is not read as DateTime.MinValue.
		/// </summary>
		public DateTime? modified_time { get; set; }
		/// <summary>
		/// Pass this id to the single product query or the update calls.
		/// </summary>
		public long product_id { get; set; }
		/// <summary>
		/// é”€å”®å±žæ€§æ€»åº“å­˜æ•°
		/// </summary>
		public int total_stocks { get; set; }
		/// <summary>
		/// æœ€ä½Žä»·
		/// </summary>
		public double product_min_price { get; set; }
		/// <summary>
		/// å•†å“ä¸»å›¾
		/// </summary>
		public string image_urls { get; set; }
		/// <summary>
		/// Nullable for the same reason as modified_time.
		/// </summary>
		public DateTime? created_time { get; set; }
		/// <summary>
		/// æœ€é«˜ä»·
		/// </summary>
		public double product_max_price { get; set; }
		/// <summary>
		/// å•†å“æ ‡é¢˜
		/// </summary>
		public string title { get; set; }
		/// <summary>
		/// ç±»ç›®id
		/// </summary>
		public long leaf_category_id { get; set; }
		/// <summary>
		/// è´§å¸å•ä½
		/// </summary>
		public string currency_code { get; set; }
	}
}
