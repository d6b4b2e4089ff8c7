using Newtonsoft.Json;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MS.Shopee.Sdk2
{
    /// <summary>
    /// Helpers of the ShopeeToolBase family: signed URLs from the shared static partner state and
    /// the calling thread's shop and token state, Unix time, JSON and MD5.
    /// </summary>
    public static class Common
    {
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Unix seconds of a time; null gives 0.
        /// </summary>
        public static long GetDateTimeStampUnix(DateTime? dt)
        {
            if (dt == null)
            {
                return 0;
            }
            return (long)(dt.Value.ToUniversalTime() - _epoch).TotalSeconds;
        }

        /// <summary>
        /// Local time of Unix seconds.
        /// </summary>
        public static DateTime GetDateTimeStampUnix(long timestamp)
        {
            return _epoch.AddSeconds(timestamp).ToLocalTime();
        }

        /// <summary>
        /// Public call signed over partner id, path and timestamp, with the redirect for the
        /// authorisation pages.
        /// </summary>
        public static string GetHttpUrl(string path)
        {
            return GetHttpUrlByNoToken(path) + "&redirect=" + Uri.EscapeDataString(ShopeeToolBase._redirectUrl);
        }

        public static string GetHttpUrlByNoToken(string path)
        {
            long timestamp = GetDateTimeStampUnix(DateTime.Now);
            string sign = UrlBuilder.GetSign($"{ShopeeToolBase._partnerId}{path}{timestamp}", ShopeeToolBase._key);
            return $"{ShopeeToolBase._apiUrl}{path}?partner_id={ShopeeToolBase._partnerId}&timestamp={timestamp}&sign={sign}";
        }

        /// <summary>
        /// Shop call, or merchant call when isCN, signed over partner id, path, timestamp, token
        /// and the shop or merchant id.
        /// </summary>
        public static string GetHttpUrlByToken(string path, bool isCN)
        {
            long timestamp = GetDateTimeStampUnix(DateTime.Now);
            string idName = isCN ? "merchant_id" : "shop_id";
            long id = isCN ? ShopeeToolBase._merchantId : ShopeeToolBase._shopId;
            string sign = UrlBuilder.GetSign($"{ShopeeToolBase._partnerId}{path}{timestamp}{ShopeeToolBase._accessToken}{id}", ShopeeToolBase._key);
            return $"{ShopeeToolBase._apiUrl}{path}?partner_id={ShopeeToolBase._partnerId}&timestamp={timestamp}&sign={sign}&{idName}={id}&access_token={ShopeeToolBase._accessToken}";
        }

        public static string ToJsonString(object obj)
        {
            return JsonConvert.SerializeObject(obj, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Lowercase hex MD5, as the video upload calls send it.
        /// </summary>
        public static string GetMD5Hash(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(data));
            }
        }

        public static string GetMD5HashFromFile(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return ToHex(md5.ComputeHash(stream));
            }
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte b in bytes)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
