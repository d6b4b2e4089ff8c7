/*
 * Hashes the UTF-8 bytes of a string with MD5 and returns the digest as lowercase hexadecimal
 * text.
 */
using System.Security.Cryptography;
using System.Text;

namespace JSON.LogisticsDock
{
    internal static class Helper
    {
        /// <summary>
        /// UTF-8 文本的 MD5，32 位小写十六进制
        /// </summary>
        public static string GetMd5(string source)
        {
            using (var md5 = MD5.Create())
            {
                var builder = new StringBuilder();
                // "x2" pads each byte to two digits, so 0x0A becomes "0a" and every 16-byte digest
                // yields exactly 32 characters.
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(source)))
                    builder.Append(b.ToString("x2"));
                return builder.ToString();
            }
        }
    }
}
