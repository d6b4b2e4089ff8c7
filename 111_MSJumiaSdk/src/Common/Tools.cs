using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MS.Jumia.Sdk.Common
{
    /// <summary>
    /// Encoding and signing of the Seller Center query.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// HMAC-SHA256 of the text keyed with the API key, as lower-case hex.
        /// </summary>
        public static string HMACSHA256(string key, string text)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// RFC 3986 percent-encoding (a space becomes %20).
        /// </summary>
        public static string UrlEncode(string text)
        {
            return Uri.EscapeDataString(text);
        }

        /// <summary>
        /// The error text for display; a missing message stays null.
        /// </summary>
        public static string GetErrorMsg(string message)
        {
            return string.IsNullOrWhiteSpace(message) ? message : message.Trim();
        }
    }
}
