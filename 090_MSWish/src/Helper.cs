using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using MS.Wish.Common;
using Newtonsoft.Json.Linq;

namespace MS.Wish
{
    /// <summary>
    /// Addresses and transport of the legacy (v2) calls: form fields go on the query string of a
    /// GET or in the body of a form POST, and every answer is JSON {code, data, message}.
    /// </summary>
    public static class Helper
    {
        public static string ClientId => WishConfig.Instance.ClientId;
        public static string ClientSecret => WishConfig.Instance.ClientSecret;
        public static string RedirectUrl => WishConfig.Instance.RedirectUri;

        private static string V2(string action) => WishConfig.Host.TrimEnd('/') + "/api/v2/" + action;

        public static string WishTokenGetUrl => V2("oauth/access_token");
        public static string WishNewTokenGetUrl => V2("oauth/refresh_token");
        public static string WishTokenValidationUrl => V2("auth_test");
        public static string GetAllFulfill => V2("order/get-fulfill");
        public static string GetAllOrder => V2("order/multi-get");
        public static string GetOneOrder => V2("order");
        public static string GetAllProducts => V2("product/multi-get");
        public static string GetOneProduct => V2("product");
        public static string UploadImage => V2("image");
        public static string GetProductAllShipping => V2("product/get-all-shipping");
        public static string UploadProduct => V2("product/add");
        public static string UpdateProduct => V2("product/update");
        public static string UpdateMultiShipping => V2("product/update-multi-shipping");
        public static string UploadVariants => V2("variant/add");
        public static string UpdateVariant => V2("variant/update");

        /// <summary>
        /// GET with the fields as the query string.
        /// </summary>
        public static string DownloadString(string url, NameValueCollection nameValue, ShopInfoModel shop)
        {
            var request = WebRequest.Create(url + "?" + ToForm(nameValue, Encoding.UTF8));
            return HttpHelper.ReadResponse(request, Encoding.UTF8);
        }

        /// <summary>
        /// Form POST of the fields in the given encoding; a product id goes on the query string as "id".
        /// </summary>
        public static string PostWebRequest(string url, NameValueCollection nameValue, Encoding encoding, ShopInfoModel shop, string productId = null)
        {
            if (!string.IsNullOrEmpty(productId))
            {
                url += "?id=" + HttpUtility.UrlEncode(productId);
            }
            var request = WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            var bytes = encoding.GetBytes(ToForm(nameValue, encoding));
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            return HttpHelper.ReadResponse(request, Encoding.UTF8);
        }

        private static string ToForm(NameValueCollection nameValue, Encoding encoding)
        {
            return string.Join("&", nameValue.AllKeys.Select(k => k + "=" + HttpUtility.UrlEncode(nameValue[k] ?? string.Empty, encoding)));
        }

        /// <summary>
        /// True for code 0. An expired or revoked token (1015, 1016) marks the shop failed and gives
        /// false; any other code throws with the answer's message.
        /// </summary>
        public static bool CheckIsSuccess(JObject result, ShopInfoModel shop)
        {
            var code = result.Value<int>("code");
            if (code == 0)
            {
                return true;
            }
            if (code == 1015 || code == 1016)
            {
                shop.Success = false;
                return false;
            }
            throw new Exception(result.Value<string>("message"));
        }

        /// <summary>
        /// A time the answer left out (default value) gives null; any other is made local.
        /// </summary>
        public static DateTime? IsNullOrTime(DateTime time)
        {
            return time == default(DateTime) ? (DateTime?)null : time.ToLocalTime();
        }

        /// <summary>
        /// Text fields come HTML-escaped.
        /// </summary>
        public static string DecodeData(string data)
        {
            return HttpUtility.HtmlDecode(data);
        }
    }

    public class UrlUtility
    {
        public static UrlUtility Instance { get; } = new UrlUtility();

        public string WishAuthorizeUrl => WishConfig.Instance.GetAuthorizeUrl();
    }
}
