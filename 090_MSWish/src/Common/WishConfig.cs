using System.Configuration;

namespace MS.Wish.Common
{
    /// <summary>
    /// App credentials and host of the Wish merchant API. Each value may be set in appSettings
    /// (Wish:Host, Wish:ClientId, Wish:ClientSecret, Wish:RedirectUri).
    /// </summary>
    public class WishConfig
    {
        public static WishConfig Instance { get; } = new WishConfig();

        public static string Host => ConfigurationManager.AppSettings["Wish:Host"] ?? "https://china-merchant.wish.com";

        public string ClientId => ConfigurationManager.AppSettings["Wish:ClientId"] ?? "YOUR_CLIENT_ID";

        public string ClientSecret => ConfigurationManager.AppSettings["Wish:ClientSecret"] ?? "YOUR_CLIENT_SECRET";

        public string RedirectUri => ConfigurationManager.AppSettings["Wish:RedirectUri"] ?? "https://erp.example/static/platform/auth/wish.html";

        /// <summary>
        /// Address of a v3 call, e.g. "orders" gives {Host}/api/v3/orders.
        /// </summary>
        public static string GetUrl(string apiAction)
        {
            return Host.TrimEnd('/') + "/api/v3/" + apiAction;
        }

        public string GetAuthorizeUrl()
        {
            return Host.TrimEnd('/') + "/v3/oauth/authorize?client_id=" + ClientId;
        }
    }
}
