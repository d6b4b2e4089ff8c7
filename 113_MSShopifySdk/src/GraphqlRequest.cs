using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace MS.Shopify.Sdk
{
    internal class GraphqlRequest
    {
        /// <summary>
        ///     提交请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="data">请求参数</param>
        /// <returns></returns>
        public static string Request(string url,string accessToken, string data = null)
        {
            // At most three attempts: timeouts, DNS failures and 429 responses are retried twice;
            // a third timeout or DNS failure propagates, a third 429 body is returned.
            for (int index = 0; index < 3; index++)
            {
               
                try
                {
                    // This sets the protocol for the whole process on every attempt, not just for
                    // this client.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    using (var _webClient = new WebClient())
                    {
                        _webClient.Headers.Add("Content-Type", "application/graphql");
                        if (!string.IsNullOrWhiteSpace(accessToken))
                        {
                            _webClient.Headers.Add("X-Shopify-Access-Token", accessToken);
                        }
                        var bytes = string.IsNullOrWhiteSpace(data) ? new byte[0] : Encoding.UTF8.GetBytes(data);
                        var responseBytes = _webClient.UploadData(url, "POST", bytes);
                        return Encoding.UTF8.GetString(responseBytes);
                    }
                }
                catch (WebException e)
                {
                    // These two statuses have no response body, so the only choice is to wait and
                    // try again, or give up after the third attempt.
                    if (index < 2 && (e.Status == WebExceptionStatus.Timeout || e.Status == WebExceptionStatus.NameResolutionFailure))//请求超时重试
                    {
                        Thread.Sleep(1500);
                        continue;
                    }
                    if (e.Response != null)
                    {
                        var response = e.Response as HttpWebResponse;
                        //限制了每秒只能请求2次
                        if (index < 2 && response != null && response.StatusCode == (HttpStatusCode)429 )
                        {
                            response.Close();
                            Thread.Sleep(500);
                            continue;
                        }
                        // Any other HTTP error body is returned as if it were a normal result, so
                        // callers must check its content.
                        using (var responseStream = e.Response.GetResponseStream())
                        {
                            using (var reader = new StreamReader(responseStream))
                            {
                                 return reader.ReadToEnd();
                            }
                        }
                    }
                    // Errors with no response, such as refused connections, propagate to the
                    // caller.
                    throw;
                }

            }
            throw new Exception("三次尝试请求Shopify失败，请稍后再试。");

        }
    }
}
