/*
 * Static helpers for converting between local time and Unix seconds, looking up error text in an
 * in-memory table, and signing a string with HMAC-SHA256 keyed by ShopifyBase.ApiKey. The methods
 * share no state except that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
namespace MS.Shopify.Sdk
{
    public static class Common
    {
        private static Dictionary<string, string> dicError = new Dictionary<string, string>();

        /// <summary>
        ///     获取当前时间戳unix格式
        /// </summary>
        /// <returns></returns>
        public static long GetDateTimeStampUnix()
        {
            // The epoch is read as UTC and shifted to local time, so subtracting it from local
            // DateTime.Now gives seconds since the Unix epoch whatever the machine's zone.
            DateTime d1 = new DateTime(1970, 1, 1);
            DateTime d2 = TimeZone.CurrentTimeZone.ToLocalTime(d1);
            TimeSpan ts = DateTime.Now - d2;
            // The cast drops the fraction, so 12.9 seconds after the epoch yields 12.
            return (Int32)ts.TotalSeconds;
        }


        /// <summary>
        ///     获取时间戳对应时间unix格式
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDateTimeStampUnix(long unixTimeStamp)
        {
            DateTime d1 = new DateTime(1970, 1, 1);
            DateTime d2 = TimeZone.CurrentTimeZone.ToLocalTime(d1);
            // This is the inverse: the seconds are added to the local-time epoch, so the result is
            // a local DateTime.
            return d2.AddSeconds(unixTimeStamp);
        }

        /// <summary>
        ///     获取中文Error提示信息
        /// </summary>
        /// <returns></returns>
        public static String GetErrorCn(string errorEn)
        {
            if (String.IsNullOrWhiteSpace(errorEn))
            {
                return string.Empty;
            }

            if (dicError == null || !dicError.Any())
            {
                dicError = new Dictionary<string, string>();
            }

            // A key found in the table yields its mapped text; any other input comes back
            // unchanged.
            return dicError.ContainsKey(errorEn) ? dicError[errorEn] :  errorEn;
        }

        public static string GetAuthorization(string param)
        {
            StringBuilder sb = new StringBuilder();
            
            using (HMACSHA256 sha256 = new HMACSHA256(Encoding.UTF8.GetBytes(ShopifyBase.ApiKey)))
            {
                byte[] computedHash = sha256.ComputeHash(Encoding.UTF8.GetBytes(param));

                foreach (var t in computedHash)
                {
                    // Each of the 32 hash bytes becomes two lowercase hex digits, giving a
                    // 64-character signature.
                    sb.Append(t.ToString("x2"));
                }
            }
            return sb.ToString();
        }
    }
}
