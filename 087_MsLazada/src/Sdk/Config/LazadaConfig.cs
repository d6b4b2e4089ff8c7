using System;
using System.Configuration;

namespace Ms.Lazada.Sdk.Config
{
    /// <summary>
    /// 配置文件
    /// </summary>
    public sealed class LazadaConfig
    {
        /// <summary>
        /// Provides the single LazadaConfig built when the type is first used. When
        /// Lazada:Environment is Config, AppKey, AppSecret and RedirectUrl all come from app
        /// settings, and any blank one throws ArgumentNullException. Otherwise RedirectUrl comes
        /// from settings or a built-in default, and the key and secret are fixed values in code.
        /// </summary>
        private static readonly bool IsConfig = ConfigurationManager.AppSettings["Lazada:Environment"] == "Config";

        /// <summary>
        /// A throw from the constructor surfaces as TypeInitializationException on first access,
        /// and the type stays unusable afterwards.
        /// </summary>
        public static LazadaConfig Instance { get; } = IsConfig ? new LazadaConfig() : new LazadaConfig(true);

        LazadaConfig()
        {
            AppKey = ConfigurationManager.AppSettings["Lazada:AppKey"];
            AppSecret = ConfigurationManager.AppSettings["Lazada:AppSecret"];
            RedirectUrl = ConfigurationManager.AppSettings["Lazada:RedirectUrl"];

            if (string.IsNullOrWhiteSpace(AppKey))
                throw new ArgumentNullException(nameof(AppKey));
            if (string.IsNullOrWhiteSpace(AppSecret))
                throw new ArgumentNullException(nameof(AppSecret));
            if (string.IsNullOrWhiteSpace(RedirectUrl))
                throw new ArgumentNullException(nameof(RedirectUrl));
        }

        /// <summary>
        /// The only caller passes true, so the key and secret are always set here.
        /// </summary>
        LazadaConfig(bool isLive)
        {
            //如果已经配置了重定向化url,把它读取出来
            RedirectUrl = ConfigurationManager.AppSettings["Lazada:RedirectUrl"];
            //否则，使用默认的
            if (string.IsNullOrWhiteSpace(RedirectUrl))
            {
                RedirectUrl = "http://api.t04.shop.example/WishCallbackAuthor.aspx";
            }
            //如果是正式环境，就读取正式的key和secret
            if (isLive)
            {
                AppKey = "YOUR_APP_KEY";
                AppSecret = "YOUR_APP_SECRET";
            }
        }

        public string AppKey { get; private set; }

        public string AppSecret { get; private set; }

        public string RedirectUrl { get; private set; }
    }

}
