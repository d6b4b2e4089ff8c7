/*
 * Returned by the product create, price, stock and update calls, carrying the affected product_id.
 */
namespace MS.Arise.SDK.Dtos.Response
{
	public class AriseProductIdInfo
	{
		/// <summary>
		/// 平台地址上的商品id
		/// </summary>
		public long product_id { get; set; }
	}
}
