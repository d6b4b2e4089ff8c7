/*
 * One relation row from AriseSeller.Query, linking a channel_seller_id to a seller_id, a currency,
 * a channel and a shop name.
 */
namespace MS.Arise.SDK.Seller
{
	public class AriseSellerRelationInfo
	{
		public long channel_seller_id { get; set; }
		public long seller_id { get; set; }
		/// <summary>
		/// BRL
		/// </summary>
		public string channel_currency { get; set; }
		/// <summary>
		/// aliexpress_other
		/// </summary>
		public string channel { get; set; }
		public string channel_shop_name { get; set; }
	}
}
