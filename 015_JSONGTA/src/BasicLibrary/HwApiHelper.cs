/*
 * Static helpers shared by the MelroDex callers: they resolve the service base URL from app
 * settings, create AliTranslate SDK clients, log request and response pairs, fetch the current
 * member's Hw token, map shop types to platform codes, and turn service error payloads into
 * exceptions. Nothing is cached, so each property read and each call repeats its lookup or creates
 * a new object. The code from GetPlatfrom decides whether callers attach shop sub-identifiers to a
 * request. Callers use the ErrorBase overloads to abort when a response carries an error.
 */
using System;
using System.Configuration;
using JSON.GTA.API.Contract;
using JSON.GTA.Caching;
using Ms.AliFangYi.Sdk;

namespace JSON.GTA.BasicLibrary
{
    public class HwApiHelper
    {
        /// <summary>
        /// Read again on every access: the appSettings key tranlateUrl replaces the built-in
        /// default host when it is non-empty, and a missing or empty key keeps the default.
        /// MelroDexSDKApi passes this value to its clients and to its login call, so a settings
        /// change only reaches clients built after it.
        /// </summary>
        public static string loginApi
        {
            get
            {
                string hostName = "https://translate.service.example/";
                string tranlateUrl = ConfigurationManager.AppSettings["tranlateUrl"];
                if (!string.IsNullOrEmpty(tranlateUrl))
                {
                    hostName = tranlateUrl;
                }
                return hostName;
            }
          
        }
        /// <summary>
        /// Resolves exactly as loginApi does, from the same key and the same default.
        /// </summary>
        public static string loginApis
        {
            get
            {
                string hostName = "https://translate.service.example/";
                string tranlateUrl = ConfigurationManager.AppSettings["tranlateUrl"];
                if (!string.IsNullOrEmpty(tranlateUrl))
                {
                    hostName = tranlateUrl;
                }
                return hostName;
            }

        }
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="apiName">请求的API名称</param>
        /// <param name="dictParam">请求的参数</param>
        /// <param name="reponse">响应的结果</param>
        public static void LoggerInfo(string apiName, string dictParam, object reponse)
        {
            // Writes one info line with the API name and parameters, then the response object as
            // formatted by string.Format; the callers shown pass already-serialized JSON.
            Logger.Info(string.Format("Hw请求参数：{0} => {1} ---> Hw返回结果：{2}", apiName, dictParam, reponse));
        }

        public static AliTranslate GetHwApi()
        {
            // Each call returns a new client, so no SDK instance is shared between callers.
            return new AliTranslate();
        }

        /// <summary>
        /// 获取共享Hw用户的Token
        /// </summary>
        /// <returns>返回用户Token</returns>
        public static string GetHwToken()
        {
            try
            {
                //获取Token
                string hwToken = string.Empty;
                // Looks up the shop record for the signed-in member id; when no record comes back,
                // the token stays empty instead of raising an error.
                JSON.GTA.API.Contract.HWMemberInfo HwShopInfo = ApiClient.GetMsMemberClient().SelectHwShopInfo(AppContext.OnlineAccount.GetMemberId());
                if (HwShopInfo != null)
                {
                    hwToken = HwShopInfo.HwGuid;
                }
                return hwToken;
            }
            catch (Exception)
            {
                // Any failure in the lookup, from AppContext or from the member client, is
                // replaced by an exception with a fixed message, so the original detail is not
                // kept.
                throw new Exception("获取阿里翻译用户Token异常!");
            }
        }
        /// <summary>
        /// Returns a short platform code for six groups of shop types, with several enum members
        /// sharing one code; for example OpencartMM and Shopify both give shopify. The listed
        /// marketplace types and any unlisted type give an empty string, which callers read as no
        /// sub-identifier.
        /// </summary>
        public static string GetPlatfrom(ShopType type)
        {
            switch (type)
            {
                case ShopType.AmazonUS:
                case ShopType.AmazonAU:
                case ShopType.AmazonCA:
                case ShopType.AmazonDE:
                case ShopType.AmazonFR:
                case ShopType.AmazonIT:
                case ShopType.AmazonJP:
                case ShopType.AmazonUK:
                    return string.Empty;
                case ShopType.ALiEXPRESS:
                    return "ae";
                case ShopType.Lazada:
                    return "lazada";
                case ShopType.Wish:
                case ShopType.WishCN:
                case ShopType.WishFP:
                case ShopType.WishEU:
                case ShopType.WishAU:
                case ShopType.WishEN_ALI:
                case ShopType.WishGTA:
                    return "wish";
                case ShopType.Shopee:
                    return "shopee";
                case ShopType.Shopyy:
                    return "shopyy";
                case ShopType.OpencartMM:
                case ShopType.Shopify:
                    return "shopify";
                case ShopType.QQ:
                case ShopType.Facebook:
                case ShopType.Twitter:
                case ShopType.Yahoo:
                case ShopType.Google:
                case ShopType.Linkedin:
                case ShopType.Cribs:
                case ShopType.Yfrog:
                case ShopType.Youare:
                case ShopType.Microsoft:
                case ShopType.Baidu:
                case ShopType.Qpic:
                case ShopType.PPS:
                case ShopType.Tumblr:
                case ShopType.YouKu:
                case ShopType.ZhongSou:
                case ShopType.Plurk:
                case ShopType.td:
                case ShopType.Meilishuo:
                case ShopType.MiaoBo:
                case ShopType.Paypal:
                case ShopType.Tencent:
                case ShopType.Vmall:
                case ShopType.Apple:
                case ShopType.YoutubeUS:
                case ShopType.Amazon:
                case ShopType.Mercado:
                case ShopType.AALi:
                case ShopType.Pinduoduo:
                case ShopType.Jumia:
                case ShopType.PPG:
                    return string.Empty;
            }
            // Reached for shop types not named in any case.
            return string.Empty;
        }

        /// <summary>
        /// 接口请求参数验证
        /// </summary>
        /// <param name="error"></param>
        public static void ErrorBase(Ms.AliFangYi.Sdk.ErrorBase.Error_Response error)
        {
            // A null error counts as success; any non-null error throws, formatted as code:msg, a
            // line break, then sub_code:sub_msg.
            if (error == null) return;
            throw new System.Exception(string.Format("{0}:{1}\r\n{2}:{3}", error.code, error.msg, error.sub_code, error.sub_msg));
        }

        public static void ErrorBase(string code, string Message)
        {
            // Returns only when the code is exactly 200 and the message is blank. For example,
            // (200, empty) returns, (200, timeout) throws 200:timeout, and a null code with an
            // empty message throws with the text ":".
            if (code == "200" && string.IsNullOrWhiteSpace(Message)) return;
            throw new Exception(code + ":" + Message);
        }


        /// <summary>
        /// 日志对象
        /// </summary>
        public static ILog Logger = LogProvider.GetCurrentClassLogger();
    }



}
