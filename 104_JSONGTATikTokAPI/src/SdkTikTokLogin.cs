/*
 * Builds authenticated SDK clients for a shop, logs request and response pairs, and turns failed
 * SDK responses into exceptions. Both client creation and error handling fall back on AliShopBLL
 * login, marking the shop unauthorized first.
 */
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using Ms.TikTok.Sdk.Standard;
using Ms.TikTok.Sdk.Standard.Model.Response;
using System;
using System.Net;

namespace JSON.GTA.TikTok.API
{
    public class SdkTikTokLogin
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// T needs a public constructor that takes the shop identity and the access token as two
        /// strings.
        /// </summary>
        public static T CreateTikTokProduct<T>(OnlineShop currentShop) where T : TikTokBase
        {
            if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
            {
                currentShop.Authrized = false;
                if (!BLL.AliShopBLL.Current.Login(currentShop))
                {
                    throw new UnauthorizedException();
                }
                // The recursive call ends only once Login leaves a non-blank AccessToken on the
                // shop.
                return CreateTikTokProduct<T>(currentShop);
            }
            return (T)Activator.CreateInstance(typeof(T), new string[] { currentShop.ShopIdentity, currentShop.AccessToken });
        }
        /// <summary>
        /// 记录Log
        /// </summary>
        /// <param name="apiName"></param>
        /// <param name="request"></param>
        /// <param name="reponse"></param>
        public static void LoggerInfo(string apiName, object request, object reponse)
        {
            // A null request or response adds nothing to the message, because concatenating null
            // gives an empty string.
            Logger.Info("请求参数：" + apiName + " => " + (request != null ? request.ToJsonData() : null) + " ---> 返回结果：" + (reponse != null ? reponse.ToJsonData() : null));
        }

        public static void HandleError<T>(BaseResponseModel<T> response,OnlineShop shop) 
        {
            if (response?.IsSuccess==false)
            {
                if (response.Message.Contains("access token is invalid"))
                {
                    shop.Authrized = false;
                    if (!BLL.AliShopBLL.Current.Login(shop))
                    {
                        throw new UnauthorizedException();
                    }
                }
                // Even after a successful re-login this still throws, so the caller must send the
                // request again.
                throw new Exception(response.Message);
            }
        }
        /// <summary>
        /// 访问HTTPS 协议链接
        /// </summary>
        public static void SetHttps()
        {
            // These are process-wide settings: TLS 1.0 to 1.2, revocation checks, up to 100
            // connections per host, and no 100-continue handshake.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            ServicePointManager.CheckCertificateRevocationList = true;
            ServicePointManager.DefaultConnectionLimit = 100;
            ServicePointManager.Expect100Continue = false;
        }
    }
}
