/*
 * Base for every API client here. The constructor fixes the access token and the country-specific
 * base URL. Five protected helpers send a request model to a path and turn the JSON reply into a
 * typed envelope. The helpers differ in three ways: GET or POST through HttpHelper;
 * DictionaryParams.Create (HttpGet, HttpPost) or CreateNew (the other three) to build parameters;
 * and the envelope type, which is BaseResponseModel, BaseResponseData or BaseResultData. Each
 * helper rejects a null request before any network call, and all but HttpGet always throw when
 * IsSuccess is false.
 */
namespace Ms.Lazada.Sdk.API
{
    using System;
    using Ms.Lazada.Sdk.Common;
    using Ms.Lazada.Sdk.Config;
    using Ms.Lazada.Sdk.Model.Response;
    using Newtonsoft.Json;

    /// <summary>
    /// Holds only per-instance values, so a client stays bound to one token and one country.
    /// Working with another country means constructing another instance.
    /// </summary>
    public class LazadaBase
    {
        #region 构造函数
        /// <summary>
        /// LazadaBase构造函数
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="countryCode"></param>
        public LazadaBase(string accessToken, CountryEnum countryCode)
        {
            _config = LazadaConfig.Instance;
            _accessToken = accessToken;
            // The URL is resolved once here. Each helper appends apiAction to it, for example the
            // country base followed by "/seller/get".
            _apiUrl = ApiUrlHelper.GetApiUrl(countryCode);
        }
        #endregion

        #region Http Method
        /// <summary>
        /// HttpGet for Return ResponseModel
        /// </summary>
        /// <typeparam name="TRequest">RequestModel</typeparam>
        /// <typeparam name="TResponse">ResponseModel</typeparam>
        /// <param name="apiAction">apiAction</param>
        /// <param name="request">RequestModel</param>
        /// <param name="errorThrow">errorThrow</param>
        /// <param name="logSuccess">logSuccess</param>
        /// <returns>ResponseModel</returns>
        protected BaseResponseModel<TResponse> HttpGet<TRequest, TResponse>(string apiAction, TRequest request, bool errorThrow = true, bool logSuccess = false)
        {
            // Only a null reference is refused. string.Empty and anonymous objects pass, which is
            // how parameterless and single-id endpoints use these helpers.
            if (request == null) { throw new ArgumentNullException("request"); }
            var response = HttpHelper.Get(this._apiUrl + apiAction, DictionaryParams.Create(request, apiAction, this._accessToken), logSuccess);

            // The raw reply text is read as BaseResponseModel, the older envelope used by HttpGet
            // and HttpPost.
            var result = JsonConvert.DeserializeObject<BaseResponseModel<TResponse>>(response);
            // With errorThrow false, the caller receives a failed envelope and must check
            // IsSuccess itself. This is the only helper that offers that choice.
            if (errorThrow && !result.IsSuccess) { throw new Exception(result.Message); }
            return result;
        }

        /// <summary>
        /// HttpPost for Return ResponseModel
        /// </summary>
        /// <typeparam name="TRequest">RequestModel</typeparam>
        /// <typeparam name="TResponse">ResponseModel</typeparam>
        /// <param name="apiAction">apiAction</param>
        /// <param name="request">RequestModel</param>
        /// <param name="logSuccess">logSuccess</param>
        protected BaseResponseModel<TResponse> HttpPost<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            if (request == null) { throw new ArgumentNullException("request"); }
            var response = HttpHelper.Post(this._apiUrl + apiAction, DictionaryParams.Create(request, apiAction, this._accessToken), logSuccess);
            var result = JsonConvert.DeserializeObject<BaseResponseModel<TResponse>>(response);

            // Unlike HttpGet, there is no errorThrow parameter, so a failed reply always throws.
            if (!result.IsSuccess) { throw new Exception(result.Message); }
            return result;
        }

        /// <summary>
        /// HttpGet for Return ResponseData
        /// </summary>
        /// <typeparam name="TRequest">RequestModel</typeparam>
        /// <typeparam name="TResponse">ResponseModel</typeparam>
        /// <param name="apiAction">apiAction</param>
        /// <param name="request">RequestModel</param>
        /// <param name="logSuccess">logSuccess</param>
        /// <returns>ResponseModel</returns>
        protected BaseResponseData<TResponse> HttpGetRequest<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            if (request == null) { throw new ArgumentNullException("request"); }
            // CreateNew, not Create, builds the parameters for the BaseResponseData and
            // BaseResultData helpers.
            var response = HttpHelper.Get(this._apiUrl + apiAction, DictionaryParams.CreateNew(request, apiAction, this._accessToken), logSuccess);

            var result = JsonConvert.DeserializeObject<BaseResponseData<TResponse>>(response);
            if (!result.IsSuccess) { throw new Exception(result.Message); }
            return result;
        }

        /// <summary>
        /// HttpPost for Return ResponseData
        /// </summary>
        /// <typeparam name="TRequest">RequestModel</typeparam>
        /// <typeparam name="TResponse">ResponseModel</typeparam>
        /// <param name="apiAction">apiAction</param>
        /// <param name="request">RequestModel</param>
        /// <param name="logSuccess">logSuccess</param>
        protected BaseResponseData<TResponse> HttpPostRequest<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            if (request == null) { throw new ArgumentNullException("request"); }
            // The same parameters go out as a POST. Apart from that, this mirrors HttpGetRequest
            // step for step.
            var response = HttpHelper.Post(this._apiUrl + apiAction, DictionaryParams.CreateNew(request, apiAction, this._accessToken), logSuccess);
            var result = JsonConvert.DeserializeObject<BaseResponseData<TResponse>>(response);

            if (!result.IsSuccess) { throw new Exception(result.Message); }
            return result;
        }
        /// <summary>
        /// Same as HttpPostRequest except the reply is read as BaseResultData, the envelope the
        /// fulfilment client expects.
        /// </summary>
        protected BaseResultData<TResponse> HttpPostNew<TRequest, TResponse>(string apiAction, TRequest request, bool logSuccess = false)
        {
            if (request == null) { throw new ArgumentNullException("request"); }
            var response = HttpHelper.Post(this._apiUrl + apiAction, DictionaryParams.CreateNew(request, apiAction, this._accessToken), logSuccess);
            var result = JsonConvert.DeserializeObject<BaseResultData<TResponse>>(response);

            if (!result.IsSuccess) { throw new Exception(result.Message); }
            return result;
        }
        #endregion

        #region 全局变量

        /// <summary>
        /// _accessToken
        /// </summary>
        protected string _accessToken;

        /// <summary>
        /// _config
        /// </summary>
        protected LazadaConfig _config;

        /// <summary>
        /// _apiUrl
        /// </summary>
        protected string _apiUrl;
        #endregion
    }
}
