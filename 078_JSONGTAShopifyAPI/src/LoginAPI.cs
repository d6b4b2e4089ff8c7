/*
 * Runs the two steps of connecting a Shopify store. The first step checks that an authorization
 * call for the store domain gives a non-blank result. The second exchanges an authorization code
 * for an access token and maps the response into a ShopifyShopInfo. Both steps rethrow any failure
 * as a plain Exception that carries only the original message.
 */
using JSON.GTA.Shopify.Entity;
using MS.Shopify.Sdk;
using Newtonsoft.Json;
using System;

namespace JSON.GTA.Shopify.API
{
    /// <summary>
    /// Shopify登录认证
    /// </summary>
    public class LoginAPI
    {
        /// <summary>
        /// 授权 - 第一步
        ///     返回授权结果是否非空
        /// </summary>
        /// <param name="storeDomain"></param>
        /// <returns></returns>
        public bool ShopAuthorize(string storeDomain)
        {
            try
            {
                // The second constructor argument is empty at this step; only whether the returned
                // string is blank is used.
                string shopAuthorize = new ShopifyTools(storeDomain, "").ShopAuthorize();
                if (string.IsNullOrWhiteSpace(shopAuthorize))
                    return false;
                else
                    return true;
            }
            catch (Exception e)
            {
                // Callers get a plain Exception with the same message, without the original
                // exception type or stack trace.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 授权 - 第二步
        /// </summary>
        /// <param name="storeDomain"></param>
        /// <param name="authorizationCode"></param>
        /// <returns></returns>
        public ShopifyShopInfo GetShopInfo(string storeDomain, string authorizationCode)
        {
            try
            {
                var tools = new ShopifyTools(storeDomain, null);
                // Exchanges authorizationCode for the token response.
                var json = tools.GetAccessToken(authorizationCode);
                // Only the scope and expiry fields are logged, so the access token is not written
                // to the log.
                ApiHelper.LoggerInfo("GetShopInfo", $"shopId:{storeDomain}", JsonConvert.SerializeObject(new { json.scope, json.associated_user_scope, json.expires_in }));

                // Id is null when the response has no associated user, because ?. skips the
                // ToString call.
                return new ShopifyShopInfo
                {
                    AccessToken = json.access_token,
                    AssociatedUserScope = json.associated_user_scope,
                    ExpiresIn = json.expires_in,
                    Scope = json.scope,
                    Id = json.associated_user?.id.ToString(),
                };
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
