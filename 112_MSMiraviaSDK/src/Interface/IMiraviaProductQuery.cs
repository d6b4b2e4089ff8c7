using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Product;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// MiraviaSdk 商品查询相关的接口
    /// 这部分请参考 https://open.miravia.es/doc?docId=110429
    /// </summary>
    public interface IMiraviaProductQuery
    {

        /// <summary>
        /// 查询商品
        /// </summary>
        /// <param name="queryRequest">查询单个商品的请求:<see cref="MiraviaQueryRequest"/></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaProduct> Query(MiraviaQueryRequest queryRequest);

        /// <summary>
        /// 查询商品，支持分页
        /// </summary>
        /// <param name="queryPageRequest">分页查询：<see cref="MiraviaQueryPageRequest"/></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaProductPageInfo> Query(MiraviaQueryPageRequest queryPageRequest);
    }
}
