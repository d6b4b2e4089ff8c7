/*
 * Wraps two customs-code lookups, both issued through ApiUtils.Post with the shared access token.
 * The forecast call ships its whole request as JSON in one request_param value. The keyword call
 * instead sends channel and key_words as separate parameters.
 */
using Iop.Api.Util;
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;
using MS.Arise.SDK.Interface;

namespace MS.Arise.SDK.Impl
{
    public class AriseGlobalCategory : AriseServiceBase, IAriseGlobalCategory
    {
        public AriseGlobalCategory(AriseAccountInfo ariseAuthInfo)
            : base(ariseAuthInfo)
        { }

        /// <summary>
        /// 海关编码预测：global.hscode.forecast.query
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AriseResponse<GlobalHscodeForecastQueryResult> QueryForecast(GlobalHscodeForecastQueryRequest request)
        {
            ApiUtils api = new ApiUtils("global.hscode.forecast.query", _ariseAuthInfo.AccessToken);
            // JsonConvert serializes the request's public properties with FastJSON, so adding a
            // property to the request class changes the JSON sent.
            api.AddApiParameter("request_param", JsonConvert(request));

            return api.Post<GlobalHscodeForecastQueryResult>();
        }
        /// <summary>
        /// 海关编码关键词搜索：global.hscode.keywords.query
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AriseResponse<GlobalHscodeKeywordsQueryResult> QueryKeywords(GlobalHscodeKeywordsQueryRequest request)
        {
            ApiUtils api = new ApiUtils("global.hscode.keywords.query", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel", request.channel);
            // Only these two fields leave the request, and any other property it has is ignored
            // here.
            api.AddApiParameter("key_words", request.key_words);

            return api.Post<GlobalHscodeKeywordsQueryResult>();
        }
    }
}
