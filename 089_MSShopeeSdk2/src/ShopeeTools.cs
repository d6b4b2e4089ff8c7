/*
 * Authorization and token calls for the Open Platform. The constructor stores the shop id and
 * token in ShopeeToolBase's thread-static fields, so each call reads whatever instance was built
 * last on the current thread. The partner id and key are plain statics, and isChat overwrites them
 * for every thread. Token methods post an anonymous JSON body to the URL from Common.GetHttpUrl
 * and deserialize the reply; the authorize methods only return a URL.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.ResponseModel;
using Newtonsoft.Json;
using System;

namespace MS.Shopee.Sdk2
{
    public class ShopeeTools : ShopeeToolBase
    {
        /// <summary>
        /// Always passes merchant id 0 to the base, which resets this thread's merchant id.
        /// </summary>
        public ShopeeTools(long shopId = 0, string accessToken = "", bool isChat = false) : base(shopId, accessToken, 0, isChat)
        {
        }

        #region 跨境

        /// <summary>
        /// 跨境
        /// </summary>
        /// <returns></returns>
        public string ShopAuthorizeByCN()
        {
            try
            {
                // Nothing is sent here; the caller gets the URL.
                var hostUri = Common.GetHttpUrl("/api/v2/shop/auth_partner");
                return hostUri;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message, so the original
                // exception type and stack trace are not passed on.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取AccessToken 跨境
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public GetAccessTokenByCNResponse GetAccessTokenByCN(string code, long mainAccountId)
        {
            string path = "/api/v2/auth/token/get";
            // The body sends main_account_id and no shop id, unlike GetAccessToken.
            var dic = new
            {
                code,
                partner_id = _partnerId,
                main_account_id = mainAccountId
            };
            var hostUri = Common.GetHttpUrl(path);
            var response = HttpHelper.HttpPost(hostUri, JsonConvert.SerializeObject(dic));
            // An error or message in the reply leaves the inherited IsSuccess false.
            return JsonConvert.DeserializeObject<GetAccessTokenByCNResponse>(response);
        }

        /// <summary>
        /// 刷新AccessToken 跨境
        /// </summary>
        /// <param name="refreshAcessToken"></param>
        /// <returns></returns>
        public GetAccessTokenResponse RefreshAccessTokenByCN(string refreshAcessToken, long merchant_id = 0)
        {
            string path = "/api/v2/auth/access_token/get";
            // Typed as object so the two branches can assign different anonymous types; the
            // initial value is always replaced.
            object dic = new object();
            // A positive merchant id refreshes at merchant level; otherwise this thread's static
            // shop id is used.
            if (merchant_id > 0)
            {
                // merchant_id takes the place of shop_id in this body.
                dic = new
                {
                    refresh_token = refreshAcessToken,
                    partner_id = _partnerId,
                    merchant_id = merchant_id
                };
            }
            else
            {
                dic = new
                {
                    refresh_token = refreshAcessToken,
                    shop_id = _shopId,
                    partner_id = _partnerId
                };
            }
            var hostUri = Common.GetHttpUrl(path);
            var response = HttpHelper.HttpPost(hostUri, JsonConvert.SerializeObject(dic));
            // Both branches return GetAccessTokenResponse, unlike GetAccessTokenByCN.
            return JsonConvert.DeserializeObject<GetAccessTokenResponse>(response);

        }
        #endregion

        #region Shop API

        /// <summary>
        /// 商家授权
        /// </summary>
        /// <returns></returns>
        public string ShopAuthorize()
        {
            try
            {
                var hostUri = Common.GetHttpUrl("/api/v2/shop/auth_partner");
                return hostUri;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 取消商家授权
        /// </summary>
        /// <returns></returns>
        public string CancelShopAuthorize()
        {
            try
            {
                // Same URL-only behaviour as ShopAuthorize, but for the cancel path.
                var hostUri = Common.GetHttpUrl("/api/v2/shop/cancel_auth_partner");
                return hostUri;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取AccessToken
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public GetAccessTokenResponse GetAccessToken(string code)
        {
            // Exchanges a code for a shop token, using this thread's static shop id.
            string path = "/api/v2/auth/token/get";
            var dic = new
            {
                code,
                shop_id = _shopId,
                partner_id = _partnerId
            };
            var hostUri = Common.GetHttpUrl(path);
            var response = HttpHelper.HttpPost(hostUri, JsonConvert.SerializeObject(dic));
            return JsonConvert.DeserializeObject<GetAccessTokenResponse>(response);

        }

        /// <summary>
        /// 刷新AccessToken
        /// </summary>
        /// <param name="refreshAcessToken"></param>
        /// <returns></returns>
        public GetAccessTokenResponse RefreshAccessToken(string refreshAcessToken)
        {
            string path = "/api/v2/auth/access_token/get";
            // Same body as the shop branch of RefreshAccessTokenByCN, with the shop id taken from
            // this thread's static field.
            var dic = new
            {
                refresh_token = refreshAcessToken,
                shop_id = _shopId,
                partner_id = _partnerId
            };
            var hostUri = Common.GetHttpUrl(path);
            var response = HttpHelper.HttpPost(hostUri, JsonConvert.SerializeObject(dic));
            return JsonConvert.DeserializeObject<GetAccessTokenResponse>(response);

        }

        public GetShopInfoResponse GetShopInfo()
        {
            // Unlike the token calls, this goes through HttpHelper.Request with a path lacking the
            // /api/v2 prefix, no parameters and GET.
            return HttpHelper.Request<GetShopInfoResponse>("/shop/get_shop_info", null, RequestMethodEnum.GET, false, false);
        }
        #endregion
    }
}
