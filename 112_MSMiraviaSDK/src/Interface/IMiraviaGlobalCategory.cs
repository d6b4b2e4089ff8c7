using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// Miravia Global类目API
    /// </summary>
    public interface IMiraviaGlobalCategory
    {
        /// <summary>
        /// 查询HSCode关键词预测
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<GlobalHscodeKeywordsQueryResult> QueryKeywords(GlobalHscodeKeywordsQueryRequest request);


        /// <summary>
        /// 查询HSCode编码类目预测
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<GlobalHscodeForecastQueryResult> QueryForecast(GlobalHscodeForecastQueryRequest request);
    }
}
