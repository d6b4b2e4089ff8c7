/*
 * Turns 4PX answers and failed HTTP calls into ResponseErrorInfo. ErrorResolver tests three answer
 * shapes in a fixed order and returns the first that matches. WebExceptionResolver reads a failed
 * response's body and hands it to ErrorResolver. When the body yields nothing, it falls back to
 * the exception's message.
 */
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk.Logistics.FourPXOverseasNew
{
    /// <summary>
    /// 4PX 海外仓返回的错误解析
    /// </summary>
    internal static class FourPXOverseasNewErrorResolver
    {
        /// <summary>
        /// 业务错误：errors 列表（error_code/error_msg），或授权错误（error/error_description），或 msg；都没有时返回 null
        /// </summary>
        public static ResponseErrorInfo ErrorResolver(JObject json)
        {
            if (json == null) return null;
            // An empty errors array falls through to the next checks. Only the first code is kept,
            // while all messages are joined: errors E1 "a" and E2 "b" give code E1 and messages
            // "a;b".
            if (json["errors"] is JArray errors && errors.Count > 0)
            {
                return new ResponseErrorInfo
                {
                    ErrorCode = errors[0].Value<string>("error_code"),
                    ErrorMessages = string.Join(";", errors.Select(e => e.Value<string>("error_msg"))),
                    Body = json.ToString()
                };
            }
            // Checked only after errors, so an answer that has both keeps the errors list.
            if (json["error"] != null)
            {
                return new ResponseErrorInfo { ErrorCode = json.Value<string>("error"), ErrorMessages = json.Value<string>("error_description"), Body = json.ToString() };
            }
            var msg = json.Value<string>("msg");
            // A blank msg gives null, so an answer with none of the three shapes is not treated as
            // an error.
            return string.IsNullOrWhiteSpace(msg) ? null : new ResponseErrorInfo { ErrorMessages = msg, Body = json.ToString() };
        }

        /// <summary>
        /// 网络错误：读出响应正文按业务错误解析，解析不出时用异常消息；非 WebException 返回 null
        /// </summary>
        public static ResponseErrorInfo WebExceptionResolver(WebException webE)
        {
            if (webE == null) return null;
            string body = null;
            if (webE.Response != null)
            {
                // Disposing the reader also closes the response stream.
                using (var reader = new StreamReader(webE.Response.GetResponseStream()))
                {
                    body = reader.ReadToEnd();
                }
            }
            ResponseErrorInfo error = null;
            try
            {
                // A body that is not JSON throws JsonReaderException, which the empty catch turns
                // into a null error.
                if (!string.IsNullOrWhiteSpace(body)) error = ErrorResolver(JObject.Parse(body));
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
            }
            // Also used when the body parsed but matched no shape. Body keeps the raw text, which
            // may be null.
            return error ?? new ResponseErrorInfo { ErrorMessages = webE.Message, Body = body };
        }
    }
}
