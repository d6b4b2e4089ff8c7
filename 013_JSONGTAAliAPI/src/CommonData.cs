/*
 * Shared constants and helpers for handling API replies: a success test on a JObject,
 * JavaScript-safe string escaping, and parsing of a 17-digit timestamp prefix.
 */
using System;
using Newtonsoft.Json.Linq;
using JSON.GTA.Exceptions;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 公共数据Class
    /// </summary>
    static class CommonData
    {
        /// <summary>
        /// HTTP 默认请求超时时间，单位为毫秒
        /// </summary>
        public const int DefaultRequestTimeout = 10000;

        /// <summary>
        /// 上传图片文件名称最大长度
        /// </summary>
        public const int UploadFileNameMaxLength = 256;

        /// <summary>
        /// An extension method. It returns true when either the "success" or "isSuccess" field
        /// reads true, and a null object gives false.
        /// </summary>
        public static bool IsSuccess(this JObject jObject)
        {
            if (jObject != null)
            {
                if (jObject.Value<bool>("success") || jObject.Value<bool>("isSuccess"))
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        internal static string JavaScriptStringEncode(string value)
        {
            return System.Web.HttpUtility.JavaScriptStringEncode(value).Replace("\u00A0", " ").Replace("&", "\\u0026");
        }
        /// <summary>
        /// 解析日期时间，取前17位
        /// </summary>
        /// <param name="value">yyyyMMddHHmmssfff(GMT) + timezone</param>
        internal static DateTime? ParesDateTime(string value)
        {
            // The length must be strictly greater than 17, so a string of exactly 17 digits
            // returns null. Anything after the 17th character is ignored.
            if (value != null && value.Length > 17)
            {
                DateTime date;
                // Parsing uses the current culture. Any prefix that does not match
                // yyyyMMddHHmmssfff gives null rather than throwing.
                if (DateTime.TryParseExact(value.Substring(0, 17), "yyyyMMddHHmmssfff", null, System.Globalization.DateTimeStyles.None, out date))
                {
                    return date;
                }
                return null;
            }
            else
            {
                return null;
            }
        }
    }
}
