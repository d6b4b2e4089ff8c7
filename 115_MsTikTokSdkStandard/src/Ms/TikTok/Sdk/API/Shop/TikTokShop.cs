/*
 * Handles shop authorization: it builds the consent URL, exchanges an auth code for tokens,
 * refreshes them and reads the authorized shop. The two token calls bypass TikTokBase and send
 * form data straight to the auth host with the app key and secret from TikTokConfig.Instance. The
 * shop lookup goes through the inherited HttpGet on the API host with the shop id and token given
 * to the constructor. Both default to empty strings, so the token calls can run on an instance
 * built without them.
 */
using System.Collections.Generic;
using Ms.TikTok.Sdk.Standard;
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Config;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Response.Shop;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.API.Shop
{
    /// <summary>
    /// 授权相关接口
    /// </summary>
    public class TikTokShop : TikTokBase
    {
        private readonly string _authUrl;
        private readonly TikTokConfig _config;

        public TikTokShop(string shopId = "", string accessToken = "")
            : base(shopId, accessToken)
        {
            _config = TikTokConfig.Instance;
            _authUrl = _config.AuthHost;
        }

        /// <summary>
        /// 1.1 授权获取URL
        /// </summary>
        public string GetShopAuthorizeUrl()
        {
            // Each call produces a fresh state from Common.GetRandomCode(12) and does not store
            // it, so matching it against the callback is left to the caller.
            var state = Common.GetRandomCode(12);
            return _authUrl + "/oauth/authorize?app_key=" + _config.AppKey + "&state=" + state;
        }

        /// <summary>
        /// 1.2 授权获取token
        /// </summary>
        public BaseResponseModel<AuthTokenResponse> GetToken(string code)
        {
            var action = "/api/token/getAccessToken";
            var data = Utils.FormatQueryString(new Dictionary<string, string>
            {
                {"app_key", _config.AppKey},
                {"app_secret", _config.AppSecret},
                {"auth_code", code},
                {"grant_type", "authorized_code"}
            });
            // This form-encoded POST goes to the auth host, not the API host, and its reply is
            // parsed with JsonConvert directly rather than through Utils.Deserialize.
            var result = HttpHelper.RequestByFormData(_authUrl + action, HttpMethod.POST, data);
            return JsonConvert.DeserializeObject<BaseResponseModel<AuthTokenResponse>>(result);
        }

        /// <summary>
        /// 1.3 刷新token
        /// </summary>
        public BaseResponseModel<AuthTokenResponse> RefreshToken(string refreshToken)
        {
            var action = "/api/token/refreshToken";
            var data = Utils.FormatQueryString(new Dictionary<string, string>
            {
                {"app_key", _config.AppKey},
                {"app_secret", _config.AppSecret},
                {"refresh_token", refreshToken},
                {"grant_type", "refresh_token"}
            });
            var result = HttpHelper.RequestByFormData(_authUrl + action, HttpMethod.POST, data);
            return JsonConvert.DeserializeObject<BaseResponseModel<AuthTokenResponse>>(result);
        }

        /// <summary>
        /// 1.4 获取授权店铺信息
        /// </summary>
        public BaseResponseModel<GetShopInfoResponse> GetAuthorizedShop()
        {
            var action = "/api/shop/get_authorized_shop";
            return HttpGet<string, GetShopInfoResponse>(action, string.Empty);
        }
    }
}
