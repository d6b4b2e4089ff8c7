/*
 * Computes the signature that both sides use to check messages: an MD5 hash over the sender's
 * identity fields, a fixed key and the content.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace JSON.Libraries.Socket.Core.Common
{
    public static class MessageSignHelper
    {
        private const string SignKey = "YOUR_SIGN_KEY";

        /// <summary>
        /// 获取签名
        /// </summary>
        /// <param name="clientIndentity"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string GetSign(this ClientIndentity clientIndentity, string message)
        {
            // Version is left out of the joined string, so clients that differ only in version
            // produce the same signature.
            string conentString = string.Format("{0}*{1}*{2}*{3}*{4}", clientIndentity.UserName, clientIndentity.UserId, clientIndentity.ComputerIdentity, SignKey, message);

            var md5=MD5.Create();
            // The 16-byte MD5 digest always encodes to a 24-character Base64 string.
            return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(conentString)));
        }
    }
}
