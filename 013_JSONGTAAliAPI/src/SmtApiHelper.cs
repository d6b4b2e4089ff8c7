using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// The AliExpress open platform's direct route, beside the Qimen gateway: the address of a call
    /// (param2/1/aliexpress.open/{method}/{app key}) and its parameters signed with _aop_signature,
    /// HMAC-SHA1 with the app secret over the address path and the sorted name-value pairs.
    /// The gateway address comes from the appSettings key AliOpenApiUrl.
    /// </summary>
    internal static class SmtApiHelper
    {
        private const string AppKey = "YOUR_APP_KEY";

        private const string AppSecret = "YOUR_APP_SECRET";

        private static string Host => ConfigurationManager.AppSettings["AliOpenApiUrl"] ?? "https://gw.api.alibaba.com/openapi/";

        private static string UrlPath(string methodName) => "param2/1/aliexpress.open/" + methodName + "/" + AppKey;

        public static string GenApiUri(string methodName, IDictionary<string, string> parameters = null)
        {
            var uri = Host + UrlPath(methodName);
            return parameters == null ? uri : uri + "?" + GenParameters(methodName, parameters);
        }

        public static string GenParameters(string methodName, IDictionary<string, string> parameters)
        {
            var pairs = parameters.Where(p => p.Value != null).OrderBy(p => p.Key, StringComparer.Ordinal).ToList();
            var text = UrlPath(methodName) + string.Concat(pairs.Select(p => p.Key + p.Value));
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(AppSecret)))
            {
                var signature = string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
                pairs.Add(new KeyValuePair<string, string>("_aop_signature", signature));
            }
            return string.Join("&", pairs.Select(p => p.Key + "=" + HttpUtility.UrlEncode(p.Value)));
        }
    }
}
