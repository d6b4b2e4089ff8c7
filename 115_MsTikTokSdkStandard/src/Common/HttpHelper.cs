/*
 * Sends one HTTP request through HttpWebRequest and returns the response body as text, either with
 * a JSON content type or with none. Each call first runs SetHttps, writes the body if there is
 * one, then reads the response. An HTTP error that carries a response is logged and its body
 * returned as the result. Successful calls are logged only when logSuccess is set.
 */
using System.IO;
using System.Net;
using System.Text;

namespace Ms.TikTok.Sdk.Standard.Common
{
    public static class HttpHelper
    {
        /// <summary>
        /// Returns the body even for error status codes; a WebException without a response, such as
        /// a failed connection, leaves the result empty, and other exceptions reach the caller.
        /// </summary>
        public static string RequestByPayload(string url, HttpMethod method, string body = null, bool logSuccess = false)
        {
            SetHttps(url);

            var result = string.Empty;
            try
            {
                var req = WebRequest.Create(url) as HttpWebRequest;
                // The text of method becomes the HTTP verb.
                req.Method = method.ToString();
                req.ContentType = "application/json";
                if (!string.IsNullOrWhiteSpace(body))
                {
                    // ContentLength is the UTF-8 byte count, matching StreamWriter's default UTF-8
                    // encoding; e.g. "é" counts as 2 bytes, not 1 character.
                    req.ContentLength = Encoding.UTF8.GetByteCount(body);
                    // These using declarations end with the if block, so the writer is flushed and
                    // the request stream closed before GetResponse runs.
                    using var stream = req.GetRequestStream();
                    using var streamWriter = new StreamWriter(stream);
                    if (!string.IsNullOrWhiteSpace(body))
                    {
                        streamWriter.Write(body);
                    }
                }
                using (Stream stream = req.GetResponse().GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                        if (logSuccess)
                        {
                            Log.WriteSuccessLog(url, body, result);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    // The error body is read as UTF-8 and written to the daily error log whether
                    // or not logSuccess is set.
                    using (HttpWebResponse? response = ex.Response as HttpWebResponse)
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                            Log.WriteLog(url, body, result);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same flow as RequestByPayload, except that no ContentType header is set on the request.
        /// </summary>
        public static string RequestByFormData(string url, HttpMethod method, string body = null, bool logSuccess = false)
        {
            SetHttps(url);
            var result = string.Empty;
            try
            {
                var req = WebRequest.Create(url) as HttpWebRequest;
                req.Method = method.ToString();
                if (!string.IsNullOrWhiteSpace(body))
                {
                    req.ContentLength = Encoding.UTF8.GetByteCount(body);
                    using var stream = req.GetRequestStream();
                    using var streamWriter = new StreamWriter(stream);
                    if (!string.IsNullOrWhiteSpace(body))
                    {
                        streamWriter.Write(body);
                    }
                }
                using (Stream stream = req.GetResponse().GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                        if (logSuccess)
                        {
                            Log.WriteSuccessLog(url, body, result);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (HttpWebResponse? response = ex.Response as HttpWebResponse)
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                            Log.WriteLog(url, body, result);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Before https calls, changes process-wide ServicePointManager settings that affect every
        /// later request: TLS 1.0 to 1.2, revocation checks, 100 connections per endpoint, and no
        /// Expect: 100-continue. This happens only while no certificate validation callback is set;
        /// plain http URLs change nothing.
        /// </summary>
        private static void SetHttps(string url)
        {
            if (url.StartsWith("https", System.StringComparison.OrdinalIgnoreCase))
            {
                if (ServicePointManager.ServerCertificateValidationCallback == null)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.CheckCertificateRevocationList = true;
                    ServicePointManager.DefaultConnectionLimit = 100;
                    ServicePointManager.Expect100Continue = false;
                }
            }
        }
    }
}
