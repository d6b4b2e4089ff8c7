/*
 * Holds the platform host, partner id, key and redirect URL, and builds the signed v2
 * authorization link. The static constructor reads these once from AppSettings into the single
 * Instance. Values cannot change after startup, so edits to the config file take effect only in a
 * new process.
 */
using System;

namespace MS.Shopee.Sdk.V2
{
    /// <summary>
    /// 平台信息
    /// </summary>
    public class ShopeeConfig
    {

        static ShopeeConfig()
        {
            // Live settings are used unless IsDebug equals true, ignoring case; a missing IsDebug
            // also selects live.
            Instance = new ShopeeConfig(!string.Equals(System.Configuration.ConfigurationManager.AppSettings["IsDebug"], "true", StringComparison.CurrentCultureIgnoreCase));

        }
        private ShopeeConfig(bool isLive)
        {
            RedirectUri = System.Configuration.ConfigurationManager.AppSettings["ShopeeUrl"];
            if (string.IsNullOrWhiteSpace(RedirectUri))
            {
                // Fallback when ShopeeUrl is absent or blank.
                RedirectUri = "http://api.example/ShopeeCallbackAuthor.aspx";
            }
            if (isLive)
            {
                Host = "https://openplatform.shopee.cn";
                PartnerId = 0;
                Key = "YOUR_LIVE_PARTNER_KEY";
            }
            else
            {
                Host = "https://partner.test-stable.shopeemobile.com";
                PartnerId = 0;
                Key = "YOUR_TEST_PARTNER_KEY";
            }
            // AppSettings ShopeeHost, when set, points the v2 calls at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["ShopeeHost"];
            if (!string.IsNullOrWhiteSpace(host))
            {
                Host = host;
            }
        }

        public static ShopeeConfig Instance { private set; get; }

        /// <summary>
        /// 合作方id
        /// </summary>
        public long PartnerId { private set; get; }
        /// <summary>
        /// 合作方key
        /// </summary>
        public string Key { private set; get; }

        /// <summary>
        /// 授权成功后返回路径
        /// </summary>
        public string RedirectUri { private set; get; }

        /// <summary>
        /// 接口路径
        /// </summary>
        public string Host { private set; get; }


        /// <summary>
        /// 获取授权地址
        /// </summary>
        /// <returns></returns>
        public string GetAuthorizeUrl()
        {
            var config = this;
            var path = "/api/v2/shop/auth_partner";
            string url = "{Host}{path}?partner_id={PartnerId}&redirect={RedirectUri}&timestamp={timestamp}&sign={sign}";
            var timestamp = Common.GetDateTimeStampUnix(DateTime.Now);
            // The signed base string is partner id, path and timestamp with no separators, e.g. 7,
            // the path and 1000 give "7/api/v2/shop/auth_partner1000".
            var param = $"{config.PartnerId}{path}{timestamp}";
            var sign = Common.GetSign(param, config.Key);
            // Only RedirectUri is URL-encoded, so its own query characters cannot break the link.
            // The sign covers the path, not the redirect.
            return url.Replace("{Host}", config.Host).Replace("{path}",path).Replace("{PartnerId}", config.PartnerId.ToString()).Replace("{RedirectUri}", System.Web.HttpUtility.UrlEncode(config.RedirectUri)).Replace("{timestamp}", timestamp.ToString()).Replace("{sign}", sign);
        }
    }
}
