/*
 * Offers two customs tariff code lookups, a forecast and a keyword search, both sent by POST. The
 * request's channel is first replaced with the base class's GetChannel result; no seller id is
 * touched.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Interface;
namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// 类目相关接口
    /// </summary>
    public class MiraviaGlobalCategory : MiraviaServiceBase, IMiraviaGlobalCategory
    {
        public MiraviaGlobalCategory(MiraviaAccountInfo ariseAuthInfo) : base(ariseAuthInfo) { }



        /// <summary>
        /// Hscode预测接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<GlobalHscodeForecastQueryResult> QueryForecast(GlobalHscodeForecastQueryRequest request)
        {
            request.channel = GetChannel(request.channel);
            ApiUtils api = new ApiUtils("global.hscode.forecast.query", _accountInfo.AccessToken);
            // The forecast request is serialised whole through the JsonConvert method and sent
            // under request_param, while the keyword search sends its fields separately.
            api.AddApiParameter("request_param", JsonConvert(request));
            return api.Post<GlobalHscodeForecastQueryResult>();
        }


        /// <summary>
        /// Hscode关键词搜索接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<GlobalHscodeKeywordsQueryResult> QueryKeywords(GlobalHscodeKeywordsQueryRequest request)
        {
            request.channel = GetChannel(request.channel);
            ApiUtils api = new ApiUtils("global.hscode.keywords.query", _accountInfo.AccessToken);
            // Channel is added after the rewrite above, so the server receives the value from
            // GetChannel.
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("key_words", request.key_words);
            return api.Post<GlobalHscodeKeywordsQueryResult>();
        }
    }
}
