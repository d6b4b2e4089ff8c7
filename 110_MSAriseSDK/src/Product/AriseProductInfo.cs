/*
 * Read side of a product: the base fields plus product_id and nullable create and modify times.
 */
using System;


namespace MS.Arise.SDK.Product
{
	/// <summary>
	/// å•†å“è¯¦æƒ…
	/// </summary>
	public class AriseProductInfo : AriseProductBaseInfo
	{
		/// <summary>
		/// å¹³å°åœ°å€ä¸Šçš„å•†å“id
		/// </summary>
		public long product_id { get; set; }
		public DateTime? gmt_create { get; set; }
		public DateTime? gmt_modified { get; set; }
	}
}
