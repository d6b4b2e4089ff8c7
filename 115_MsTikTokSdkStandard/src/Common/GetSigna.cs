/*
 * Computes a request signature and returns it as lowercase hex. The secret, the API name, each
 * key/value pair with a non-empty value in key order, the optional body and the secret again are
 * joined into one string. That string is hashed with HMAC-SHA256, keyed by the secret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Ms.TikTok.Sdk.Standard.Common
{
    public static class GetSigna
    {
        public static string SignRequest(IDictionary<string, string> parameters, string apiName, string appSecret, string body = null)
        {
            IDictionary<string, string> sortedParams = new SortedDictionary<string, string>(parameters, StringComparer.Ordinal);
            var token = new StringBuilder();
            token.Append(appSecret);
            token.Append(apiName);
            // Pairs whose value is empty add nothing, so {a:"1", b:""} contributes just "a1" after
            // the API name.
            foreach (var item in sortedParams.OrderBy(x => x.Key))
            {
                if (string.IsNullOrEmpty(item.Key)) continue;
                if (!string.IsNullOrEmpty(item.Value))
                {
                    token.Append(item.Key).Append(item.Value);
                }
            }
            if (!string.IsNullOrEmpty(body))
            {
                token.Append(body);
            }
            token.Append(appSecret);
            byte[] hashBytes = null;
            using (HMACSHA256 sha256 = new HMACSHA256(Encoding.UTF8.GetBytes(appSecret)))
            {
                hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(token.ToString()));
            }
            // Each of the 32 hash bytes becomes two hex digits, giving a 64-character result.
            var sb = new StringBuilder(32);
            for (int i = 0; i < hashBytes.Length; i++)
            {
                sb.Append(hashBytes[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
