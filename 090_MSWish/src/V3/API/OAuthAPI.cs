/*
 * Exchanges an authorization code or a refresh token for a TokenResponse, and returns the
 * configured authorize URL. Client id, secret and redirect URI come from the shared WishConfig
 * instance. Unlike the other API classes, it does not derive from WishBase and takes no access
 * token. Its own HttpGet sends the request object to HttpHelper.Get with an empty string as the
 * second argument.
 */
using System;
using MS.Wish.Common;
using MS.Wish.V3.Model.Response;
using MS.Wish.V3.Model.Response.OAuth;
using Newtonsoft.Json;

namespace MS.Wish.V3.API
{
    public class OAuthAPI
    {
        private readonly WishConfig _config;
        public OAuthAPI()
        {
            // Captured once at construction; GetToken, RefreshToken and GetAuthorizeUrl all read
            // their settings from this object.
            _config = WishConfig.Instance;
        }

        /// <summary>
        /// Exchange code to access token
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public BaseResponse<TokenResponse> GetToken(string code)
        {
            // grant_type is fixed to authorization_code, so this call only redeems a code;
            // RefreshToken sends grant_type refresh_token to a different action instead.
            var request = new
            {
                client_id = _config.ClientId,
                client_secret = _config.ClientSecret,
                code = code,
                grant_type = "authorization_code",
                redirect_uri = _config.RedirectUri
            };
            return HttpGet<object, TokenResponse>("oauth/access_token", request);
        }

        /// <summary>
        /// Refresh token
        /// </summary>
        /// <param name="refreshToken"></param>
        /// <returns></returns>
        public BaseResponse<TokenResponse> RefreshToken(string refreshToken)
        {
            var req = new
            {
                client_id = _config.ClientId,
                client_secret = _config.ClientSecret,
                grant_type = "refresh_token",
                refresh_token = refreshToken
            };
            return HttpGet<object, TokenResponse>("oauth/refresh_token", req);
        }

        /// <summary>
        /// Get Authorize Url
        /// </summary>
        /// <returns></returns>
        public string GetAuthorizeUrl()
        {
            return _config.GetAuthorizeUrl();
        }

        /// <summary>
        /// Throws ArgumentNullException before any network call when request is null. Otherwise the
        /// raw response string is deserialized into BaseResponse&lt;TResponse&gt;, so a body that
        /// is not valid JSON makes JsonConvert throw.
        /// </summary>
        protected BaseResponse<TResponse> HttpGet<TRequest, TResponse>(string apiAction, TRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // WishConfig.GetUrl turns the relative action, such as oauth/access_token, into the
            // address passed to HttpHelper.
            var responseInJson = Common.HttpHelper.Get(WishConfig.GetUrl(apiAction), string.Empty, request, true);
            return JsonConvert.DeserializeObject<BaseResponse<TResponse>>(responseInJson);
        }
    }
}
