/*
 * Category lookups an implementation must provide: brands under a category, the category list, and
 * category attributes. Query and QueryAttributes take the same request type, so one filled request
 * can drive both.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;

namespace MS.Arise.SDK.Interface
{
    public interface IAriseCategory
    {
        /// <summary>
        /// 类目下品牌
        /// </summary>
        AriseResponse<AriseBrandsListResult> QueryBrands(AriseBrandsListRequest request);
        /// <summary>
        /// 查询类目
        /// </summary>
        AriseResponse<AriseCategoryListResult> Query(AriseCategoryRequest request);
        /// <summary>
        /// 查询类目属性
        /// </summary>
        AriseResponse<AriseCategoryAttributeResult> QueryAttributes(AriseCategoryRequest request);
    }
}
