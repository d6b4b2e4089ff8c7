// Stand-in for the account server's authorisation page (015 Authorization.OpenUrl):
// authorization/AuthorizationOpen.aspx?Identification=..&ShopType=..[&StoreDomain=..] sends the seller's browser on to the
// platform's authorisation address with this server's own callback; the platform sends it back there with its code,
// which is kept under the Identification for api/Authorization/GetCode. It issues no token itself.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace AccountServer
{
    public sealed partial class Server
    {
        private const string AuthorizationRoute = "authorization/";

        // ShopType numbers of 118's enum for the platforms served here.
        private const int Lazada = 26, Shopee = 28, Shopify = 31;

        /// <summary>
        /// authorization/AuthorizationOpen.aspx: the platform's address to send the browser to, null for an unknown
        /// platform. authorization/Callback/&lt;ShopType&gt;/&lt;Identification&gt;: keeps the code (Shopee: its whole
        /// answer, code with shop_id or main_account_id, as the Shopee plug-in reads it).
        /// </summary>
        private string AuthorizationPage(string page, NameValueCollection query, string rawQuery, out string redirect)
        {
            redirect = null;
            if (page.Equals("AuthorizationOpen.aspx", StringComparison.OrdinalIgnoreCase))
            {
                int.TryParse(query["ShopType"], out int shopType);
                string callback = Uri.EscapeDataString(Address + AuthorizationRoute + "Callback/" + shopType + "/" + query["Identification"]);
                redirect = PlatformPage(shopType, query["StoreDomain"], callback);
                return redirect == null ? "Unknown platform." : "Opening the platform's authorisation page.";
            }
            var parts = page.Split('/');
            if (parts.Length != 3 || !parts[0].Equals("Callback", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(query["code"]))
                return "Unknown authorisation request.";
            Codes()[parts[2]] = parts[1] == Shopee.ToString() ? rawQuery.TrimStart('?') : query["code"];
            return "Authorised; return to the program.";
        }

        /// <summary>Each platform's authorise route, beside the token route its SDK calls, with the SDK's app keys.</summary>
        private static string PlatformPage(int shopType, string storeDomain, string callback)
        {
            switch (shopType)
            {
                case Lazada:
                    // 087: Lazada:Host replaces the auth host; the site chosen (or CB, several) is the country.
                    return Setting("Lazada:Host", "https://auth.lazada.com") + "/oauth/authorize?response_type=code&force_auth=true&redirect_uri="
                        + callback + "&client_id=YOUR_APP_KEY" + (string.IsNullOrEmpty(storeDomain) ? "" : "&country=" + storeDomain.ToLowerInvariant());
                case Shopee:
                    // 089's ERP client: partner 0, signed over partner id, path and timestamp.
                    const string path = "/api/v2/shop/auth_partner";
                    long timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes("YOUR_LIVE_PARTNER_KEY")))
                    {
                        string sign = string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes("0" + path + timestamp)).Select(b => b.ToString("x2")));
                        return Setting("ShopeeOpenPlatformUrl", "https://openplatform.shopee.cn") + path + "?partner_id=0&timestamp=" + timestamp
                            + "&sign=" + sign + "&redirect=" + callback;
                    }
                case Shopify:
                    // 113's ShopAuthorize: ShopifyHost, else the store's own domain; the per-user grant, whose token answer names the user.
                    return Setting("ShopifyHost", "https://" + storeDomain) + "/admin/oauth/authorize?client_id=YOUR_API_TOKEN&scope="
                        + Setting("ShopifyScopes", "write_products,read_products,write_orders,read_orders") + "&redirect_uri=" + callback
                        + "&state=" + Guid.NewGuid().ToString("N") + "&grant_options[]=per-user";
                default:
                    return null;
            }
        }

        private static string Setting(string key, string otherwise)
        {
            string value = ConfigurationManager.AppSettings[key];
            return (string.IsNullOrWhiteSpace(value) ? otherwise : value).TrimEnd('/');
        }
    }
}
