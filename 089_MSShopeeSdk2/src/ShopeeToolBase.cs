using System;
using System.Configuration;

namespace MS.Shopee.Sdk2
{
    /// <summary>
    /// Holds shop, merchant and token state in static fields of the calling thread: the values
    /// of the instance last built on that thread.
    /// </summary>
    public class ShopeeToolBase
    {
        [ThreadStatic]
        public static long _shopId;

        /// <summary>
        /// 主商家id
        /// </summary>
        [ThreadStatic]
        public static long _merchantId;

        [ThreadStatic]
        public static string _accessToken;
        public static string _apiUrl = !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["ShopeeOpenPlatformUrl"]) ? ConfigurationManager.AppSettings["ShopeeOpenPlatformUrl"] : "https://openplatform.shopee.cn";
        public static int _partnerId = 0;
        public static string _key = "YOUR_LIVE_PARTNER_KEY";

        public static string _redirectUrl = !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["ShopeeUrl"]) ? System.Configuration.ConfigurationManager.AppSettings["ShopeeUrl"] : "http://api.shopsite.example/ShopeeCallbackAuthor.aspx";
        public static string _serviceUrl = "http://img.shopsite.example/Image/Index?id={0}";

        /// <summary>
        /// 基础构造
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="accessToken"></param>
        /// <param name="isChat">聊天用</param>
        public ShopeeToolBase(long shopId, string accessToken = "", long merchant_id = 0, bool isChat= false)
        {
            _shopId = shopId;
            _accessToken = accessToken;
            _merchantId = merchant_id;
            // Chat use switches the shared partner id and key for the whole process; they are not
            // restored afterwards.
            if (isChat)
            {
                _partnerId = 0;
                _key = "YOUR_CHAT_PARTNER_KEY";
            }
        }
    }
}
