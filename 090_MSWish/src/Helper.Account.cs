/*
 * Handles the token lifecycle of a shop's API access. GetToken exchanges shop.Code for access and
 * refresh tokens plus a merchant id, RefreshToken trades shop.RefreshToken for a new access token,
 * and ValidationToken checks that an access token is accepted. Each method builds form fields,
 * sends them through Helper, and reads the "data" object of the JSON reply with Json.NET. Results
 * are written into the ShopInfoModel passed in, which is also returned, and ShopInfoModel.Success
 * carries the outcome. RefreshToken depends on the refresh token that GetToken stored.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.Text;

namespace MS.Wish
{
    /// <summary>
    /// 帐户相关API
    /// </summary>
    public static class LoginApi
    {
        #region 刷新Token
        /// <summary>
        /// 刷新访问码
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static ShopInfoModel RefreshToken(ShopInfoModel shop)
        {
            // The refresh request goes through Helper.DownloadString, while GetToken posts through
            // Helper.PostWebRequest.
            NameValueCollection nameValue = new NameValueCollection();

            nameValue.Add("client_id", Helper.ClientId);
            nameValue.Add("client_secret", Helper.ClientSecret);
            nameValue.Add("refresh_token", shop.RefreshToken);
            nameValue.Add("grant_type", "refresh_token");

            // JObject.Parse throws on a reply that is not a JSON object, and nothing here catches
            // it, so the caller gets the exception.
            JObject reply = JObject.Parse(Helper.DownloadString(Helper.WishNewTokenGetUrl, nameValue, shop));
            JToken token;
            
            // When the response has no usable data, the shop comes back with Success set to
            // false.
            if (reply.TryGetValue("data",out token)&&token!=null && token.HasValues)
            {
                shop.Success = true;
                // Only the access token is replaced, and RefreshToken and ShopMerchantId keep
                // their earlier values.
                shop.ShopToken = token.Value<string>("access_token");
                // A "data" object that lacks a non-blank access_token still counts as a failed
                // refresh.
                if (String.IsNullOrWhiteSpace(shop.ShopToken))
                {
                    shop.Success = false;
                }
                return shop;
            }
            shop.Success = false;
            return shop;
        }
        #endregion
        #region 获取Token
        /// <summary>
        /// AccessToken是通过Code来获取
        /// </summary>
        /// <param name="shop">带有Wish返回的用于获取AccessToken的CODE的店铺</param>
        /// <returns></returns>
        public static ShopInfoModel GetToken(ShopInfoModel shop)
        {
            NameValueCollection nameValue = new NameValueCollection();

            nameValue.Add("client_id", Helper.ClientId);
            nameValue.Add("client_secret", Helper.ClientSecret);
            nameValue.Add("code", shop.Code);
            nameValue.Add("redirect_uri", Helper.RedirectUrl);
            nameValue.Add("grant_type", "authorization_code");
            JToken token;
            JObject reply = JObject.Parse(Helper.PostWebRequest(Helper.WishTokenGetUrl, nameValue, Encoding.Default, shop));
             
            // Success depends only on "data" being present and non-empty, and any individual key
            // missing from it is stored as null.
            if (reply.TryGetValue("data", out token) && token!=null && token.HasValues)
            {
                shop.ShopToken = token.Value<string>("access_token");
                // The stored refresh token is the value RefreshToken sends later.
                shop.RefreshToken= token.Value<string>("refresh_token");
                shop.ShopMerchantId = token.Value<string>("merchant_id");
                shop.Success = true;
                return shop;
            }
            shop.Success = false;
            return shop;
        }
        #endregion
        #region 访问码验证
        /// <summary>
        /// 访问码验证
        /// </summary>
        /// <param name="shop">带有访问码的店铺</param>
        /// <returns></returns>
        public static bool ValidationToken(ShopInfoModel shop)
        {
            // A null shop or a blank token returns false without sending a request.
            if (String.IsNullOrWhiteSpace(shop?.ShopToken))
            {
                return false;
            }
            NameValueCollection nameValue = new NameValueCollection();
            nameValue.Add("access_token", shop.ShopToken);
            JToken token;

            JObject reply = JObject.Parse(Helper.DownloadString(Helper.WishTokenValidationUrl, nameValue,shop));
            if (reply.TryGetValue("data",out token) && token!=null && token.HasValues)
            {
                // The comparison ignores case, so a JSON boolean true, which Json.NET turns into
                // the string "True", passes as well as the string "true".
                if (String.Compare(token.Value<string>("success").ToString(), "true", true) == 0)
                {
                    // The merchant id is only updated when validation succeeds.
                    shop.ShopMerchantId = token.Value<string>("merchant_id");
                    return true;
                }
            }
            return false;
        }

        #endregion
        /// <summary>
        /// 获取授权Url
        /// </summary>
        /// <returns></returns>
        public static string GetAuthorizeUrl()
        {
            // Returns the authorization URL held by the UrlUtility singleton, without making a
            // request.
            return UrlUtility.Instance.WishAuthorizeUrl;
        }
    }
}
