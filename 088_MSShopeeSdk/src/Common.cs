using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Time, signing, v2 URL and message helpers shared by the v1 and v2 calls.
    /// </summary>
    public static class Common
    {
        static readonly DateTime UnixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static long GetDateTimeStampUnix(this DateTime time)
        {
            return (long)(time.ToUniversalTime() - UnixStart).TotalSeconds;
        }

        /// <summary>
        /// Unix time in seconds, 0 when no time is given.
        /// </summary>
        public static long GetDateTimeStampUnix(this DateTime? time)
        {
            return time.HasValue ? time.Value.GetDateTimeStampUnix() : 0;
        }

        /// <summary>
        /// Local time of a Unix time in seconds.
        /// </summary>
        public static DateTime GetDateTimeStampUnix(this long seconds)
        {
            return UnixStart.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>
        /// HMAC-SHA256 of the text keyed with the partner key, as lowercase hex.
        /// </summary>
        public static string GetSign(string param, string key)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(param)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// v2 URL of a call made without a shop token, signed over partner id, path and timestamp.
        /// </summary>
        public static string GetHttpUrl(string path)
        {
            return GetSignedUrl(path, "", "");
        }

        /// <summary>
        /// v2 URL of a shop call, signed over partner id, path, timestamp, token and shop id.
        /// </summary>
        public static string GetHttpUrlByToken(string path, string accessToken, long shopId)
        {
            return GetSignedUrl(path, accessToken, shopId.ToString()) + $"&access_token={accessToken}&shop_id={shopId}";
        }

        static string GetSignedUrl(string path, string accessToken, string shopId)
        {
            var config = V2.ShopeeConfig.Instance;
            var timestamp = GetDateTimeStampUnix(DateTime.Now);
            var sign = GetSign($"{config.PartnerId}{path}{timestamp}{accessToken}{shopId}", config.Key);
            return $"{config.Host}{path}?partner_id={config.PartnerId}&timestamp={timestamp}&sign={sign}";
        }

        /// <summary>
        /// Chinese text of a platform message: the first rule of Configs/zh-message.json whose
        /// Pattern matches rewrites it with its Replacement; otherwise the message is returned as is.
        /// </summary>
        public static string GetErrorCn(this string msg)
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs", "zh-message.json");
            if (string.IsNullOrWhiteSpace(msg) || !File.Exists(file))
            {
                return msg;
            }
            foreach (var rule in JArray.Parse(File.ReadAllText(file)))
            {
                var pattern = rule.Value<string>("Pattern");
                if (!string.IsNullOrWhiteSpace(pattern) && Regex.IsMatch(msg, pattern))
                {
                    return Regex.Replace(msg, pattern, rule.Value<string>("Replacement"));
                }
            }
            return msg;
        }
    }
}
