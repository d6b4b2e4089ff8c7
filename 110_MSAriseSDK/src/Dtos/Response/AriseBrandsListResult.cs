/*
 * Wraps the brand rows that AriseCategory.QueryBrands returns, as one array.
 */
namespace MS.Arise.SDK.Dtos.Response
{
	public class AriseBrandsListResult
	{
		/// <summary>
		/// 品牌列表
		/// </summary>
		public AriseBrandListResult[] brand_list { get; set; }
	}
}
