/*
 * Result of AriseSeller.Query: a success flag, a global currency and the seller relation rows.
 */
using MS.Arise.SDK.Seller;


namespace MS.Arise.SDK.Dtos.Response
{
	public class AriseSellerRelationResult
	{
		public bool success { get; set; }
		public string global_currency { get; set; }
		public AriseSellerRelationInfo[] seller_relation_list { get; set; }
	}
}
