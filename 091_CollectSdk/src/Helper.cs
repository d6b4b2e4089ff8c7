using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace CollectSdk
{
    /// <summary>
    /// Page fetching, id parsing and the 1688 open-API credentials and signature.
    /// The 1688 host may be set in appSettings (CollectSdk:AlibabaHost).
    /// </summary>
    public static class Helper
    {
        public static string AlibabaHost => ConfigurationManager.AppSettings["CollectSdk:AlibabaHost"] ?? "https://gw.open.1688.com";
        public static string AppKey = "YOUR_APP_KEY";
        public static string AppSecret = "YOUR_APP_SECRET";
        public static string unionAppKey = "YOUR_UNION_APP_KEY";
        public static string unionAppSecret = "YOUR_UNION_APP_SECRET";
        public static string unionAccessToken => Resource._1688Token;

        /// <summary>
        /// Group 1 of the first pattern that matches the url, or null.
        /// </summary>
        public static string GetProductId(string url, string[] patterns)
        {
            return patterns.Select(p => Regex.Match(url, p)).FirstOrDefault(m => m.Success)?.Groups[1].Value;
        }

        public static string HtmlDecode(string html)
        {
            return WebUtility.HtmlDecode(html);
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static string Timestamp()
        {
            return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString();
        }

        /// <summary>
        /// 1688 signature: HMAC-SHA1 keyed with the secret over the url path followed by every
        /// name+value pair sorted by name, in upper-case hex.
        /// </summary>
        public static string Sign(string urlPath, Dictionary<string, string> param, string secret)
        {
            var factor = urlPath + string.Concat(param.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + p.Value));
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secret)))
            {
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(factor)).Select(b => b.ToString("X2")));
            }
        }

        /// <summary>
        /// Fetches a page. data holds request headers (e.g. Cookie); isMobile asks for the mobile
        /// page; a null encoding takes the charset the server names, else UTF-8.
        /// </summary>
        public static string HttpGet(this string url, Dictionary<string, string> data, bool isMobile, Encoding encoding)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.UserAgent = isMobile ? "Mozilla/5.0 (iPhone; CPU iPhone OS 13_0 like Mac OS X) Mobile" : "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (data != null)
            {
                foreach (var item in data)
                {
                    request.Headers[item.Key] = item.Value;
                }
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                if (encoding == null)
                {
                    encoding = string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet);
                }
                using (var reader = new StreamReader(response.GetResponseStream(), encoding))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
