using MS.Wish.Common;
using MS.Wish.V3.Model.Response;
using Newtonsoft.Json;

namespace MS.Wish.V3.API
{
    /// <summary>
    /// Base of the v3 APIs: sends each call with the access token and reads the answer into the
    /// BaseResponse envelope. With ignoreNull, null fields of a body are left out.
    /// </summary>
    public abstract class WishBase
    {
        protected readonly string AccessToken;

        protected WishBase(string accessToken)
        {
            AccessToken = accessToken;
        }

        protected BaseResponse<TResponse> HttpGet<TResponse>(string apiAction)
        {
            return Send<TResponse>("GET", WishConfig.GetUrl(apiAction), null);
        }

        /// <summary>
        /// GET with the request's fields as query parameters; null fields are left out.
        /// </summary>
        protected BaseResponse<TResponse> HttpGet<TRequest, TResponse>(string apiAction, TRequest request)
        {
            return Send<TResponse>("GET", WishConfig.GetUrl(apiAction) + HttpHelper.ToQuery(request, true), null);
        }

        protected BaseResponse<TResponse> PostQueryString<TRequest, TResponse>(string apiAction, TRequest request)
        {
            return Send<TResponse>("POST", WishConfig.GetUrl(apiAction) + HttpHelper.ToQuery(request, true), string.Empty);
        }

        protected BaseResponse<TResponse> HttpPostPayload<TRequest, TResponse>(string apiAction, TRequest request, bool ignoreNull)
        {
            return Send<TResponse>("POST", WishConfig.GetUrl(apiAction), Serialize(request, ignoreNull));
        }

        protected BaseResponse<TResponse> HttpPut<TRequest, TResponse>(string apiAction, TRequest request, bool ignoreNull)
        {
            return Send<TResponse>("PUT", WishConfig.GetUrl(apiAction), Serialize(request, ignoreNull));
        }

        protected BaseResponse<TResponse> HttpDelete<TResponse>(string apiAction)
        {
            return Send<TResponse>("DELETE", WishConfig.GetUrl(apiAction), null);
        }

        private static string Serialize(object request, bool ignoreNull)
        {
            return JsonConvert.SerializeObject(request, new JsonSerializerSettings { NullValueHandling = ignoreNull ? NullValueHandling.Ignore : NullValueHandling.Include });
        }

        private BaseResponse<TResponse> Send<TResponse>(string method, string url, string json)
        {
            var responseInJson = HttpHelper.Send(method, url, AccessToken, json);
            return JsonConvert.DeserializeObject<BaseResponse<TResponse>>(responseInJson);
        }
    }
}
