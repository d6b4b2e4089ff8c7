/*
 * Sends one HTTP request through HttpWebRequest and returns the response body as text. Post and
 * Get are thin entry points that only choose the method and whether a body is sent. Http sets
 * headers from the optional RequestHeadData, writes the body, and decompresses gzip or deflate
 * responses before reading them. Non-success statuses surface as WebException from GetResponse and
 * are left for callers to handle, while the finally block closes the streams and the response on
 * every path.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail
{
    internal class HttpUtil
    {
        /// <summary>
        /// HTTP POST方式请求数据
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="body">POST的数据</param>
        /// <returns></returns>
        public static string Post(string url, RequestHeadData requestHeadData, string body)
        {
            string method = "Post";
            return Http(url, method, requestHeadData, body);
        }

        /// <summary>
        /// HTTP GET方式请求数据.
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns></returns>
        public static string Get(string url, RequestHeadData requestHeadData)
        {
            string method = "Get";
            // A null body makes Http send a zero Content-Length.
            return Http(url, method, requestHeadData, null);
        }

        private static string Http(string url, string method, RequestHeadData requestHeadData, string body)
        {
            string result = string.Empty;
            System.Net.HttpWebRequest req = null;
            System.Net.HttpWebResponse rsp = null;
            System.IO.Stream reqStream = null;
            System.IO.StreamWriter sw = null;
            System.IO.Stream stream = null;
            System.IO.StreamReader sr = null;
            try
            {
                // ServicePointManager settings are process-wide, so this line changes the allowed
                // protocols for every later request in the process, not just this one.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | (System.Net.SecurityProtocolType)768 | (System.Net.SecurityProtocolType)3072;
                req = (HttpWebRequest)WebRequest.Create(url);

                req.Method = method;

                if (method.ToUpper() == "POST")
                {
                    // With Expect100Continue off, the body is sent at once instead of waiting for
                    // the server's 100-Continue reply.
                    req.ServicePoint.Expect100Continue = false;
                }
                req.ServicePoint.UseNagleAlgorithm = false;
                req.KeepAlive = true;

                // Headers are added only for non-blank values; a null RequestHeadData leaves the
                // request defaults in place.
                if (requestHeadData != null)
                {
                    if (!string.IsNullOrWhiteSpace(requestHeadData.ContentType))
                    {
                        req.ContentType = requestHeadData.ContentType;
                    }

                    if (!string.IsNullOrWhiteSpace(requestHeadData.AcceptEncoding))
                    {
                        req.Headers.Add("Accept-Encoding", requestHeadData.AcceptEncoding);
                    }
                }

                if (!string.IsNullOrEmpty(body))//传参
                {
                    // Content-Length must equal the bytes written. The StreamWriter below uses
                    // UTF-8 with no byte-order mark, so the UTF-8 byte count matches what it
                    // writes; for example, "é" counts and writes as 2 bytes, not 1 character.
                    req.ContentLength = System.Text.Encoding.UTF8.GetByteCount(body);

                    reqStream = req.GetRequestStream();
                    sw = new System.IO.StreamWriter(reqStream);
                    sw.Write(body);
                    sw.Flush();
                }
                else//没有传参
                {
                    req.ContentLength = 0;
                }

                // Throws WebException for error statuses such as 404 or 500, which skips the
                // decoding below and goes straight to the finally block.
                rsp = (HttpWebResponse)req.GetResponse();

                // Content-Encoding decides how the stream is read: gzip is checked first, then
                // deflate, and otherwise the raw stream is read as UTF-8.
                if (rsp.ContentEncoding.ToLower().Contains("gzip"))
                {
                    using (var resStream = new GZipStream(rsp.GetResponseStream(), CompressionMode.Decompress))
                    {

                        // Without an explicit encoding this reader detects a byte-order mark and
                        // otherwise reads UTF-8.
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(resStream))
                        {
                            result = reader.ReadToEnd();
                            resStream.Close();
                            reader.Close();
                        }
                    }
                }
                else if (rsp.ContentEncoding.ToLower().Contains("deflate"))
                {
                    using (var resStream = new DeflateStream(rsp.GetResponseStream(), CompressionMode.Decompress))
                    {

                        using (System.IO.StreamReader reader = new System.IO.StreamReader(resStream, System.Text.Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                            resStream.Close();
                            reader.Close();
                        }
                    }
                }
                else
                {
                    using (Stream resStream = rsp.GetResponseStream())
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(resStream, System.Text.Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                            resStream.Close();
                            reader.Close();
                        }
                    }
                }
            }
            finally//关闭打开的资源
            {
                if (sw != null) { sw.Close(); }
                sw = null;

                if (reqStream != null) { reqStream.Close(); }
                reqStream = null;

                if (sr != null) { sr.Close(); }
                sr = null;

                if (stream != null) { stream.Close(); }
                stream = null;

                // The response is closed and the request aborted even when an exception is
                // propagating.
                if (rsp != null) { rsp.Close(); }

                if (req != null) { req.Abort(); }
            }
            return result;
        }
    }
}
