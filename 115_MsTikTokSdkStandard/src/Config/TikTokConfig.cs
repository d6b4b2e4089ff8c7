/*
 * Holds the app key, secret, redirect URL and API hosts, built once per environment name and
 * cached. The Environment app setting is read into Type and picks the mode. "Config" takes every
 * value from app settings and throws if key, secret or redirect URL is missing. "Test" uses
 * sandbox hosts, while "Live" or any other value uses production hosts; these two modes fill in
 * missing credentials instead of throwing. Instance is the public way in, and each call returns
 * the cached object for the current Type.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;

namespace Ms.TikTok.Sdk.Standard.Config
{
    /// <summary>
    /// TikTok配置
    /// </summary>
    public class TikTokConfig
    {
        /// <summary>
        /// Public and writable, so changing it at run time makes Instance pick or build a config
        /// under the new name.
        /// </summary>
        public static string Type = ConfigurationManager.AppSettings["Environment"];

        public string AppKey { get; private set; }
        public string AppSecret { get; private set; }
        public string RedirectUrl { get; private set; }
        public string Host { get; private set; }
        public string AuthHost { get; private set; }

        static class Provider
        {
            /// <summary>
            /// One config per key, built on first request; under contention GetOrAdd may run the
            /// factory more than once, but the dictionary keeps a single result.
            /// </summary>
            static ConcurrentDictionary<string, TikTokConfig> _TikTokConfigs = new ConcurrentDictionary<string, TikTokConfig>();

            public static TikTokConfig Get(string type)
            {
                //默认生产环境
                type = type ?? "Live";
                // The branch is chosen by the static Type, while the parameter only names the
                // cache key. Instance passes Type, so they agree; a null Type falls to the default
                // branch and is cached under "Live".
                switch (Type)
                {
                    // "Config" reads everything from app settings, the hosts from TikTok:Host and TikTok:AuthHost.
                    case "Config":
                        return _TikTokConfigs.GetOrAdd(type, (k) =>
                        {
                            return new TikTokConfig();
                        });
                    case "Test":
                        return _TikTokConfigs.GetOrAdd(type, (k) =>
                        {
                            return new TikTokConfig(false);
                        });
                    case "Live":
                        return _TikTokConfigs.GetOrAdd(type, (k) =>
                        {
                            return new TikTokConfig(true);
                        });
                    default:
                        return _TikTokConfigs.GetOrAdd(type, (k) =>
                        {
                            return new TikTokConfig(true);
                        });
                }
            }
        }
        public static TikTokConfig Instance
        {
            get
            {
                return Provider.Get(Type);
            }
        }
        /// <summary>
        /// Throws ArgumentNullException naming the missing setting; Host and AuthHost stay null
        /// when their settings are absent.
        /// </summary>
        private TikTokConfig()
        {
            AppKey = ConfigurationManager.AppSettings["TikTok:AppKey"];
            AppSecret = ConfigurationManager.AppSettings["TikTok:AppSecret"];
            RedirectUrl = ConfigurationManager.AppSettings["TikTok:RedirectUrl"];
            if (string.IsNullOrWhiteSpace(AppKey)) throw new ArgumentNullException(nameof(AppKey));
            if (string.IsNullOrWhiteSpace(AppSecret)) throw new ArgumentNullException(nameof(AppSecret));
            if (string.IsNullOrWhiteSpace(RedirectUrl)) throw new ArgumentNullException(nameof(RedirectUrl));
            Host = ConfigurationManager.AppSettings["TikTok:Host"];
            AuthHost = ConfigurationManager.AppSettings["TikTok:AuthHost"];
        }
        private TikTokConfig(bool isLive)
        {
            AppKey = ConfigurationManager.AppSettings["TikTok:AppKey"];
            AppSecret = ConfigurationManager.AppSettings["TikTok:AppSecret"];
            RedirectUrl = ConfigurationManager.AppSettings["TikTok:RedirectUrl"];
            // This default applies only when RedirectUrl is not set in settings.
            if (string.IsNullOrWhiteSpace(RedirectUrl)) RedirectUrl = "https://erp.example/static/platform/auth/tiktok.html";
            // Missing key or secret get these fixed values instead of an exception.
            if (string.IsNullOrWhiteSpace(AppKey)) AppKey = "YOUR_APP_KEY";
            if (string.IsNullOrWhiteSpace(AppSecret)) AppSecret = "YOUR_APP_SECRET";
            // isLive selects the production hosts; otherwise the sandbox hosts are used.
            if (isLive)
            {
                Host = "https://open-api.tiktokglobalshop.com";
                AuthHost = "https://auth.tiktok-shops.com";
            }
            else
            {
                Host = "https://open-api-sandbox.tiktokglobalshop.com";
                AuthHost = "https://auth-sandbox.tiktok-shops.com";
            }
            // TikTok:Host and TikTok:AuthHost, when set, point the calls at another server.
            Host = ConfigurationManager.AppSettings["TikTok:Host"] ?? Host;
            AuthHost = ConfigurationManager.AppSettings["TikTok:AuthHost"] ?? AuthHost;
        }
    }
}
