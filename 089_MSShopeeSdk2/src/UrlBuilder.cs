/*
 * Builds signed Open Platform URLs and query strings. Each URL takes the host, partner id and key
 * from ShopeeConfig.Instance and adds a Unix timestamp. It is signed by GetSign, an HMAC-SHA256
 * over the partner id, path and timestamp, followed by the access token and the shop or merchant
 * id in the token variants. GetQueryString turns an object's properties into pairs to append.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace MS.Shopee.Sdk2
{
    internal class UrlBuilder
    {
        public static string GetHttpUrl(string path)
        {
            ShopeeConfig instance = ShopeeConfig.Instance;
            long value = Common.GetDateTimeStampUnix(DateTime.Now);
            // Partner 7, path /api/v2/shop/get_shop_info and timestamp 100 give the sign base
            // 7/api/v2/shop/get_shop_info100.
            string sign = GetSign(string.Format("{0}{1}{2}", instance.PartnerId, path, value), instance.Key);
            return $"{instance.Host}{path}?partner_id={instance.PartnerId}&timestamp={value}&sign={sign}";
        }

        public static string GetHttpUrlByCN(string path, string accessToken, long merchantId)
        {
            ShopeeConfig instance = ShopeeConfig.Instance;
            long value = Common.GetDateTimeStampUnix(DateTime.Now);
            // The token and merchant id follow the timestamp in the base: partner 7, path /p,
            // timestamp 100, token tok and merchant 5 give 7/p100tok5.
            string sign = GetSign($"{instance.PartnerId}{path}{value}{accessToken}{merchantId}", instance.Key);
            // The access token goes into the query without URL encoding.
            return $"{instance.Host}{path}?partner_id={instance.PartnerId}&timestamp={value}&sign={sign}&merchant_id={merchantId}&access_token={accessToken}";
        }

        public static string GetHttpUrlByToken(string path, string accessToken, long shopId)
        {
            ShopeeConfig instance = ShopeeConfig.Instance;
            long value = Common.GetDateTimeStampUnix(DateTime.Now);
            string sign = GetSign($"{instance.PartnerId}{path}{value}{accessToken}{shopId}", instance.Key);
            return $"{instance.Host}{path}?partner_id={instance.PartnerId}&timestamp={value}&sign={sign}&shop_id={shopId}&access_token={accessToken}";
        }

        public static string GetSign(string baseSign, string key)
        {
            StringBuilder stringBuilder = new StringBuilder();
            using (HMACSHA256 hMACSHA = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                byte[] hash = hMACSHA.ComputeHash(Encoding.UTF8.GetBytes(baseSign));
                for (int i = 0; i < hash.Length; i++)
                {
                    byte b = hash[i];
                    // Two lowercase hex digits per byte, so the 32-byte hash gives a 64-character
                    // sign.
                    stringBuilder.Append(b.ToString("x2"));
                }
            }
            return stringBuilder.ToString();
        }

        public static string GetQueryString(object urlParam)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // A null argument yields an empty string.
            if (urlParam != null)
            {
                JObject jObject = JObject.FromObject(urlParam);
                if (jObject != null)
                {
                    foreach (JProperty item in from x in jObject.Children()
                                               select (JProperty)x)
                    {
                        // Properties whose value text is blank are left out.
                        if (item.Value != null && !string.IsNullOrWhiteSpace(item.Value.ToString()))
                        {
                            JArray jArray = item.Value as JArray;
                            if (jArray != null && jArray.Count() > 0)
                            {
                                foreach (JValue element in from x in jArray
                                                         select (JValue)x)
                                {
                                    // Array elements repeat the name and are not URL-encoded: ids
                                    // [1,2] gives &ids=1&ids=2.
                                    stringBuilder.Append($"&{item.Name}={element.Value}");
                                }
                            }
                            else
                            {
                                // Other values are URL-encoded, so offset 0 and name a b give
                                // &offset=0&name=a+b; an empty array also lands here as its
                                // encoded text.
                                stringBuilder.Append("&" + item.Name + "=" + HttpUtility.UrlEncode(item.Value.ToString()));
                            }
                        }
                    }
                }
            }
            // A non-empty result starts with &.
            return stringBuilder.ToString();
        }
    }
}
