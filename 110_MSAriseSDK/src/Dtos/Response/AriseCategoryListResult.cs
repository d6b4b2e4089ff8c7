/*
 * Result of AriseCategory.Query, holding the child categories under the requested category_id.
 */
using MS.Arise.SDK.Model.Category;


namespace MS.Arise.SDK.Dtos.Response
{
	public class AriseCategoryListResult
	{
		/// <summary>
		/// 子类目列表
		/// </summary>
		public AriseCategoryInfo[] children_category_list { get; set; }
	}
}
