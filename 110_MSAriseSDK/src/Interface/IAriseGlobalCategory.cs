/*
 * HS code predictions from two kinds of input. QueryKeywords takes only an English title, while
 * QueryForecast adds an image, a category and product properties to the title.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;

namespace MS.Arise.SDK.Interface
{
    public interface IAriseGlobalCategory
    {
        /// <summary>
        /// 根据英文标题查询HsCode预测结果
        /// </summary>
        AriseResponse<GlobalHscodeKeywordsQueryResult> QueryKeywords(GlobalHscodeKeywordsQueryRequest request);
        /// <summary>
        /// 展示HsCode预测结果
        /// </summary>
        AriseResponse<GlobalHscodeForecastQueryResult> QueryForecast(GlobalHscodeForecastQueryRequest request);
    }
}
