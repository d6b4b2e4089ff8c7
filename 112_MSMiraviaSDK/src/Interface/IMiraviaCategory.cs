using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// Miravia 类目API
    /// </summary>
    public interface IMiraviaCategory
    {
        /// <summary>
        /// 查询商品品牌
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaBrandsListResult> QueryBrands(MiraviaBrandsListRequest request);

        /// <summary>
        /// 查询叶子类目列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaCategoryListResult> Query(MiraviaCategoryRequest request);


        /// <summary>
        /// 查询叶子类目属性
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaCategoryAttributeResult> QueryAttributes(MiraviaCategoryRequest request);
    }
}
