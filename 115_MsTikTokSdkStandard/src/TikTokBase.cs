/*
 * Holds the shared transport for every API class: the shop id and access token passed in, plus the
 * API host read from TikTokConfig.Instance. GET turns the request object into query parameters
 * next to the shop and token parameters. POST, PUT and DELETE keep only those shop and token
 * parameters in the query and send the request as a serialized body. Every call returns the reply
 * deserialized into BaseResponseModel of the chosen type.
 */
using System;
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Config;
using Ms.TikTok.Sdk.Standard.Model.Response;

namespace Ms.TikTok.Sdk.Standard
{
    /// <summary>
    /// TikTok基类
    /// </summary>
    public class TikTokBase
    {
        protected string _apiUrl;
        protected string _accessToken;
        protected readonly string _shopId;
        private readonly TikTokConfig _config;

        public TikTokBase(string shopId, string accessToken)
        {
            _shopId = shopId;
            _accessToken = accessToken;
            _config = TikTokConfig.Instance;
            // The host is read once here, so a later change to the config's Host does not reach
            // instances that already exist.
            _apiUrl = _config.Host;
        }

        #region Http请求
        /// <summary>
        /// Http Get请求
        /// </summary>
        protected BaseResponseModel<TResponse> HttpGet<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            // Callers that have no parameters pass string.Empty to get past this guard.
            if (request == null)
                throw new ArgumentNullException("request");

            // Business parameters from the request are merged with the action path, shop id and
            // token into one parameter set. That set becomes the whole query string, and the GET
            // sends no body.
            var param = Common.DictionaryParams.Create(Utils.FormatParameters(request), apiAction, _shopId, _accessToken);
            var url = _apiUrl + apiAction + "?" + Utils.FormatQueryString(param);
            var result = HttpHelper.RequestByFormData(url, HttpMethod.GET, null, logSuccess);
            return Utils.Deserialize<BaseResponseModel<TResponse>>(result);
        }

        /// <summary>
        /// Http Post请求
        /// </summary>
        /// <param name="logSuccess">记录日志即使请求是成功的也打成文本标志(默认将请求失败的才打印成日志)</param>
        protected BaseResponseModel<TResponse> HttpPost<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            return Http<TRequest, TResponse>(apiAction, request, HttpMethod.POST, logSuccess);
        }

        /// <summary>
        /// Http Put请求
        /// </summary>
        /// <param name="logSuccess">记录日志即使请求是成功的也打成文本标志(默认将请求失败的才打印成日志)</param>
        protected BaseResponseModel<TResponse> HttpPut<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            return Http<TRequest, TResponse>(apiAction, request, HttpMethod.PUT, logSuccess);
        }

        /// <summary>
        /// Http Delete请求
        /// </summary>
        /// <param name="logSuccess">记录日志即使请求是成功的也打成文本标志(默认将请求失败的才打印成日志)</param>
        protected BaseResponseModel<TResponse> HttpDelete<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            return Http<TRequest, TResponse>(apiAction, request, HttpMethod.DELETE, logSuccess);
        }

        /// <summary>
        /// Http协议请求
        /// </summary>
        private BaseResponseModel<TResponse> Http<TRequest, TResponse>(string apiAction, TRequest request, HttpMethod method, bool logSuccess = false)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            // Passing null here limits the query to the action, shop and token parameters, and all
            // request data goes in the body built below.
            var param = Common.DictionaryParams.Create(null, apiAction, _shopId, _accessToken);
            var url = _apiUrl + apiAction + "?" + Utils.FormatQueryString(param);
            var requestStr = Utils.Serialize(request, true);

            var result = HttpHelper.RequestByPayload(url, method, requestStr, logSuccess);
            return Utils.Deserialize<BaseResponseModel<TResponse>>(result);
        }
        #endregion

    }
}
