/*
 * Supplies the partner id, signing key, host and redirect URI used to sign Open Platform requests.
 * Instance picks one of three lazily built singletons based on the Shopee:Environment app setting.
 * Config reads all four values from app settings and rejects blanks, Test and Live use built-in
 * hosts and credentials, and any other or missing value falls back to Live. GetAuthorizeUrl signs
 * the shop authorization path with the chosen instance's key.
 */
using System;
using System.Configuration;
using System.Web;

namespace MS.Shopee.Sdk2
{
    public class ShopeeConfig
    {
        /// <summary>
        /// Holds one instance per environment, each created on first access and then kept in a
        /// static field.
        /// </summary>
        private static class Creator
        {
            private static ShopeeConfig _Instance;

            private static ShopeeConfig _TestInstance;

            private static ShopeeConfig _LiveInstance;

            private static readonly object _lock = new object();

            public static ShopeeConfig Config
            {
                get
                {
                    // Double-checked locking: the outer test skips the lock once an instance is
                    // built, and the inner test stops two racing threads from both constructing
                    // one. All three properties share one lock.
                    if (_Instance == null)
                    {
                        lock (_lock)
                        {
                            if (_Instance == null)
                            {
                                _Instance = new ShopeeConfig();
                            }
                        }
                    }
                    return _Instance;
                }
            }

            public static ShopeeConfig Test
            {
                get
                {
                    if (_TestInstance == null)
                    {
                        lock (_lock)
                        {
                            if (_TestInstance == null)
                            {
                                _TestInstance = new ShopeeConfig(false);
                            }
                        }
                    }
                    return _TestInstance;
                }
            }

            public static ShopeeConfig Live
            {
                get
                {
                    if (_LiveInstance == null)
                    {
                        lock (_lock)
                        {
                            if (_LiveInstance == null)
                            {
                                _LiveInstance = new ShopeeConfig(true);
                            }
                        }
                    }
                    return _LiveInstance;
                }
            }
        }

        /// <summary>
        /// Read once when the type is initialized, so changing the setting later does not switch
        /// environments.
        /// </summary>
        public static string Type = ConfigurationManager.AppSettings["Shopee:Environment"];

        public long PartnerId
        {
            get;
            private set;
        }

        public string Key
        {
            get;
            private set;
        }

        public string RedirectUri
        {
            get;
            private set;
        }

        public string Host
        {
            get;
            private set;
        }

        /// <summary>
        /// Each blank setting throws an ArgumentNullException that names it. Because the throw
        /// happens before assignment, Creator.Config stays null and the next access tries again.
        /// </summary>
        private ShopeeConfig()
        {
            string partnerId = ConfigurationManager.AppSettings["Shopee:PartnerId"];
            Key = ConfigurationManager.AppSettings["Shopee:Key"];
            RedirectUri = ConfigurationManager.AppSettings["Shopee:RedirectUri"];
            Host = ConfigurationManager.AppSettings["Shopee:Host"];

            if (string.IsNullOrWhiteSpace(partnerId))
            {
                throw new ArgumentNullException("partnerId");
            }
            if (string.IsNullOrWhiteSpace(Key))
            {
                throw new ArgumentNullException("Key");
            }
            if (string.IsNullOrWhiteSpace(RedirectUri))
            {
                throw new ArgumentNullException("RedirectUri");
            }
            if (string.IsNullOrWhiteSpace(Host))
            {
                throw new ArgumentNullException("Host");
            }
            // Parsed last, so a non-numeric or out-of-range id throws only after the other
            // settings have passed.
            PartnerId = long.Parse(partnerId);
        }

        private ShopeeConfig(bool isLive)
        {
            RedirectUri = ConfigurationManager.AppSettings["Shopee:RedirectUri"];
            if (string.IsNullOrWhiteSpace(RedirectUri))
            {
                // Used when Shopee:RedirectUri is blank.
                RedirectUri = "http://api.shopsite.example/ShopeeCallbackAuthor.aspx";
            }
            if (isLive)
            {
                Host = "https://openplatform.shopee.cn";
                PartnerId = 0L;
                Key = "YOUR_LIVE_PARTNER_KEY";
            }
            else
            {
                Host = "https://partner.test-stable.shopeemobile.com";
                PartnerId = 0L;
                Key = "YOUR_TEST_PARTNER_KEY";
            }
        }

        public string GetAuthorizeUrl()
        {
            string path = "/api/v2/shop/auth_partner";
            string urlTemplate = "{Host}{path}?partner_id={PartnerId}&redirect={RedirectUri}&timestamp={timestamp}&sign={sign}";
            long timestamp = Common.GetDateTimeStampUnix(DateTime.Now);
            // The sign base is the partner id, path and timestamp joined: partner 7 at timestamp
            // 100 gives 7/api/v2/shop/auth_partner100, which is hashed with Key.
            string sign = UrlBuilder.GetSign(string.Format("{0}{1}{2}", PartnerId, path, timestamp), Key);
            // Only the redirect URI is URL-encoded; the other values are numbers or hex.
            return urlTemplate.Replace("{Host}", Host).Replace("{path}", path).Replace("{PartnerId}", PartnerId.ToString())
                .Replace("{RedirectUri}", HttpUtility.UrlEncode(RedirectUri))
                .Replace("{timestamp}", timestamp.ToString())
                .Replace("{sign}", sign);
        }

        public static ShopeeConfig Instance
        {
            get
            {
                // Compared case-sensitively, so test, or a null Type, also lands on Live.
                switch (Type)
                {
                    case "Config":
                        return Creator.Config;
                    case "Test":
                        return Creator.Test;
                    case "Live":
                        return Creator.Live;
                    default:
                        return Creator.Live;
                }
            }
        }
    }
}
