/*
 * Wraps the v2 shop authorization flow: building the authorization link, exchanging the callback
 * code for tokens, refreshing them, and reading shop details with a token.
 */
using MS.Shopee.Sdk.V2.Model.Response.Shop;

namespace MS.Shopee.Sdk.V2.API
{
    public class ShopeeShop : ShopeeBase
    {
        public ShopeeShop(long shopId = 0, string accessToken = "") : base(shopId, accessToken)
        { }

        /// <summary>
        /// 获取授权地址
        /// </summary>
        public string ShopAuthorize()
        {
            return ShopeeConfig.Instance.GetAuthorizeUrl();
        }

        /// <summary>
        /// 获取AccessToken
        /// </summary>
        public TokenResponse GetAccessToken(string code)
        {
            // This goes through Post without a token, since this call is what obtains one; shop_id
            // comes from the constructor.
            var path = "/api/v2/auth/token/get";
            var body = new {
                code=code,
                shop_id= _shopId,
                partner_id = _config.PartnerId
            };
            
            return Post<TokenResponse>(path, body);
        }
        /// <summary>
        /// 刷新access_token
        /// </summary>
        public TokenResponse RefreshAccessToken(string refreshAcessToken)
        {
            var path = "/api/v2/auth/access_token/get";
            var body = new
            {
                refresh_token = refreshAcessToken,
                shop_id = _shopId,
                partner_id = _config.PartnerId
            };

            // Returns a new TokenResponse, but this instance keeps its old access token, so later
            // token calls need a new ShopeeShop.
            return Post<TokenResponse>(path, body);
        }

        /// <summary>
        /// 获取卖家信息
        /// </summary>
        public ShopResponse GetShopInfo()
        {
            var path = "/api/v2/shop/get_shop_info";
            
            // Uses Get, which adds the access token and shop id from the constructor to the URL.
            return Get<ShopResponse>(path);
        }
    }
}
