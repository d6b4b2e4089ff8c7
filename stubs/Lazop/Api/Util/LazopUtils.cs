// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: the request signature.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Lazop.Api.Util
{
    public static class LazopUtils
    {
        /// <summary>
        /// Upper-case hex HMAC of the API name, then every parameter as key and value in
        /// ordinal key order, then the body. sha256 gives HMAC-SHA256, any other method
        /// HMAC-MD5. Parameters without a value are left out, as they are not sent.
        /// </summary>
        public static string SignRequest(string apiName, IDictionary<string, string> parameters, string body, string appSecret, string signMethod)
        {
            var text = new StringBuilder(apiName);
            foreach (var p in parameters.Where(p => p.Value != null).OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                text.Append(p.Key).Append(p.Value);
            }
            text.Append(body);
            var key = Encoding.UTF8.GetBytes(appSecret);
            using (HMAC hmac = signMethod == "sha256" ? new HMACSHA256(key) : (HMAC)new HMACMD5(key))
            {
                var hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }
    }
}
