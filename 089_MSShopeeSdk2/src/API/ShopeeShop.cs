/*
 * Handles shop authorisation: building the authorise URL from the shared config, exchanging a code
 * for tokens, refreshing them, and querying shop info. The token calls go through a private helper
 * that builds the URL, serialises the body and posts it itself, outside the base Get and Post
 * methods. Each token request carries the partner id from config, plus either the account id
 * passed in or the shop id given to the constructor.
 */
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.ResponseModel;

namespace MS.Shopee.Sdk2.API
{
    public class ShopeeShop : ShopeeBase
    {
        /// <summary>
        /// Both parameters have defaults, so the client can be built before a shop is known; with
        /// shopId left at 0, the token requests below send shop_id 0.
        /// </summary>
        public ShopeeShop(long shopId = 0, string accessToken = "") : base(shopId, accessToken, false)
        {
        }

        public string ShopAuthorize()
        {
            // Only reads the config singleton; no request is made.
            return ShopeeConfig.Instance.GetAuthorizeUrl();
        }

        /// <summary>
        /// 获取AccessToken
        /// </summary>
        /// <param name="code"></param>
        /// <param name="mainAccountId">店铺授权时 ID 可以是 merchant_id也可以是 shop_id</param>
        /// <returns></returns>
        public GetAccessTokenResponse GetAccessToken(string code, long? mainAccountId = null)
        {
            string path = "/api/v2/auth/token/get";

            object request = null;
            // A given mainAccountId replaces shop_id in the body; otherwise the constructor's shop
            // id is sent.
            if (mainAccountId.HasValue)
            {
                // The key is serialised as "main_account_id" in snake case, like the
                // refresh request.
                request = new
                {
                    _config.PartnerId,
                    code,
                    main_account_id = mainAccountId
                };
            }
            else
            {
                // Here the key is serialised as "shop_id".
                request = new
                {
                    _config.PartnerId,
                    code,
                    shop_id = _shopId
                };
            }

            var response = PostByNoToken<GetAccessTokenResponse>(path, request);

            return response;
        }

        /// <summary>
        /// 刷新AccessToken
        /// </summary>
        /// <param name="refreshAcessToken"></param>
        /// <param name="merchantId">店铺授权时 ID 可以是 merchant_id也可以是 shop_id</param>
        /// <returns></returns>
        public GetAccessTokenResponse RefreshAccessToken(string refreshAcessToken, long? merchantId = null)
        {
            string path = "/api/v2/auth/access_token/get";

            object request = null;
            // A merchantId given here is sent as merchant_id, not main_account_id as in
            // GetAccessToken; otherwise shop_id is used.
            if (merchantId.HasValue)
            {
                request = new
                {
                    _config.PartnerId,
                    refresh_token = refreshAcessToken,
                    merchant_id = merchantId
                };
            }
            else
            {
                request = new
                {
                    _config.PartnerId,
                    refresh_token = refreshAcessToken,
                    shop_id = _shopId
                };
            }

            var response = PostByNoToken<GetAccessTokenResponse>(path, request);

            return response;
        }

        /// <summary>
        /// 获取店铺信息
        /// </summary>
        /// <returns></returns>
        public GetShopInfoResponse GetShopInfo()
        {
            string path = "/api/v2/shop/get_shop_info";

            // Returns the unwrapped response type through UniversalGet, like the merchant client.
            return UniversalGet<GetShopInfoResponse>(path, null, false);
        }

        private TResponse PostByNoToken<TResponse>(string path, object request)
        {
            // The raw JSON reply is deserialised straight into TResponse, with no wrapping model
            // or success check.
            string url = UrlBuilder.GetHttpUrl(path);

            string body = Newtonsoft.Json.JsonConvert.SerializeObject(request);

            var json = Clients.Http.Post(url, body, true);

            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<TResponse>(json);

            return response;
        }
    }
}
