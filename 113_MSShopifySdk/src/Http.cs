/*
 * Sends REST calls with WebClient, taking the shop token from ShopifyBase.AccessToken. The GET and
 * POST helpers make up to three attempts. Timeouts and DNS failures wait 1.5 seconds and retry,
 * and an HTTP error on the first two attempts returns its response body as if it were a result.
 * Any failure on the third attempt is wrapped in a new Exception carrying only the WebException
 * status. PUT and DELETE make one attempt. Callers must tell success bodies from error bodies
 * themselves.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Threading;

namespace MS.Shopify.Sdk
{
    public class Http
    {
        /// <summary>
        ///     提交请求
        /// </summary>
        /// <param name="url">请求地址</param>
        public static string DownloadGet(string url)
        {
            // index counts attempts 0, 1 and 2; the check on index 2 below ends the loop before a
            // fourth attempt.
            for (int index = 0; index < 3; index++)
            {
                // This assignment replaces the process-wide protocol setting with TLS 1.2 alone,
                // for every WebClient in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                try
                {
                    using (var _webClient = new WebClient())
                    {
                        // This helper adds the token header even when it is blank, unlike the
                        // POST, PUT and DELETE helpers.
                        _webClient.Headers.Add("X-Shopify-Access-Token",ShopifyBase.AccessToken);
                        _webClient.Headers.Add("Content-Type", "application/json");
                        var responseBytes = _webClient.DownloadData(url);
                        return Encoding.UTF8.GetString(responseBytes);
                    }
                }
                catch (WebException e)
                {
                    // The third failure of any kind becomes a new Exception, so even an error
                    // response with a body is not returned on this attempt.
                    if (index == 2)
                    {
                        throw new Exception(string.Format("请求Shopify失败，请稍后再试，{0}", e.Status));
                    }

                    // These statuses come without a response, so waiting and retrying is the only
                    // option.
                    if ((e.Status == WebExceptionStatus.Timeout) || (e.Status == WebExceptionStatus.NameResolutionFailure))//请求超时重试
                    {
                        Thread.Sleep(1500);
                        continue;
                    }

                    // An HTTP error such as 404 carries a body, which is returned to the caller in
                    // place of a result.
                    if (e.Response != null)
                    {
                        using (var _responseStream = e.Response.GetResponseStream())
                        {
                            using (var _reader = new StreamReader(_responseStream))
                            {
                                return _reader.ReadToEnd();
                            }
                        }
                    }
                    // Other transport failures keep their original WebException.
                    throw;
                }


               
            }
            throw new Exception("三次尝试请求Shopify失败，请稍后再试。");
        }

        /// <summary>
        ///     提交请求带Response
        /// </summary>
        /// <param name="url">请求地址</param>
        public static string DownloadGet(string url,out string pUrl)
        {
            // pUrl stays empty when an error body is returned and is set only on success.
            pUrl = string.Empty;

            for (int index = 0; index < 3; index++)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                try
                {
                    using (var _webClient = new WebClient())
                    {
                        _webClient.Headers.Add("X-Shopify-Access-Token", ShopifyBase.AccessToken);
                        _webClient.Headers.Add("Content-Type", "application/json");
                        var responseBytes = _webClient.DownloadData(url);
                        var respStr = Encoding.UTF8.GetString(responseBytes);

                        // The Link header holds the paging links; the indexer gives null when the
                        // header is absent.
                        pUrl = _webClient.ResponseHeaders["Link"];
                        return respStr;
                    }
                }
                catch (WebException e)
                {
                    if (index == 2)
                    {
                        throw new Exception(string.Format("请求Shopify失败，请稍后再试，{0}", e.Status));
                    }
                    if ((e.Status == WebExceptionStatus.Timeout) || (e.Status == WebExceptionStatus.NameResolutionFailure))//请求超时重试
                    {
                        Thread.Sleep(1500);
                        continue;
                    }
                    if (e.Response != null)
                    {
                        using (var _responseStream = e.Response.GetResponseStream())
                        {
                            using (var _reader = new StreamReader(_responseStream))
                            {
                                // As in the plain GET, the error body is returned here and pUrl is
                                // still empty.
                                return _reader.ReadToEnd();
                            }
                        }
                    }
                    throw;
                }



            }
            throw new Exception("三次尝试请求Shopify失败，请稍后再试。");
        }

        /// <summary>
        ///     提交请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="data">请求参数</param>
        public static string DownloadPost(string url, string data = null)
        {
            for (int index = 0; index < 3; index++)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                try
                {
                    // A null or blank payload sends an empty body.
                    var bytes = string.IsNullOrWhiteSpace(data) ? new byte[0] : Encoding.UTF8.GetBytes(data);
                    using (var _webClient = new WebClient())
                    {
                        // The token header is added only when it is not blank, so calls without a
                        // token go out without it.
                        if (!string.IsNullOrWhiteSpace(ShopifyBase.AccessToken))
                        {
                            _webClient.Headers.Add("X-Shopify-Access-Token", ShopifyBase.AccessToken);
                        }
                        _webClient.Headers.Add("Content-Type", "application/json");
                        // This overload of UploadData uses POST.
                        var responseBytes = _webClient.UploadData(url, bytes);
                        return Encoding.UTF8.GetString(responseBytes);
                    }
                }
                catch (WebException e)
                {
                    // A third failure is wrapped with its status, the same as in DownloadGet.
                    if (index==2)
                    {
                        throw new Exception(string.Format("请求Shopify失败，请稍后再试，{0}", e.Status));
                    }

                    if ((e.Status == WebExceptionStatus.Timeout) || (e.Status == WebExceptionStatus.NameResolutionFailure))//请求超时重试
                    {
                        Thread.Sleep(1500);
                        continue;
                    }

                    if (e.Response != null)
                    {
                        using (var _responseStream = e.Response.GetResponseStream())
                        {
                            using (var _reader = new StreamReader(_responseStream))
                            {
                                return _reader.ReadToEnd();
                            }
                        }
                    }
                    throw;
                }
                


            }
            throw new Exception("三次尝试请求Shopify失败，请稍后再试。");
        }

        /// <summary>
        ///     提交请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="data">请求参数</param>
        /// <returns></returns>
        public static string DownloadPut(string url, string data = null)
        {
            // PUT makes a single attempt, with no retry on timeout.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            try
            {
                var bytes = string.IsNullOrWhiteSpace(data) ? new byte[0] : Encoding.UTF8.GetBytes(data);
                using (var _webClient = new WebClient())
                {
                    if (!string.IsNullOrWhiteSpace(ShopifyBase.AccessToken))
                    {
                        _webClient.Headers.Add("X-Shopify-Access-Token", ShopifyBase.AccessToken);
                    }
                    _webClient.Headers.Add("Content-Type", "application/json");
                    var responseBytes = _webClient.UploadData(url, "PUT", bytes);
                    return Encoding.UTF8.GetString(responseBytes);
                }
            }
            catch (WebException e)
            {
                // An error response body is returned in place of a result, the same as in the
                // retrying helpers.
                if (e.Response != null)
                {
                    using (var _responseStream = e.Response.GetResponseStream())
                    {
                        using (var _reader = new StreamReader(_responseStream))
                        {
                            return _reader.ReadToEnd();
                        }
                    }
                }
                // A WebException without a response leaves as itself; the later catch does not see
                // it.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is rewrapped as a plain Exception carrying only its message.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        ///     提交请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="data">请求参数</param>
        /// <returns></returns>
        public static string DownloadDelete(string url, string data = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                // DELETE may also send a body when data is not blank.
                var bytes = string.IsNullOrWhiteSpace(data) ? new byte[0] : Encoding.UTF8.GetBytes(data);
                using (var _webClient = new WebClient())
                {
                    if (!string.IsNullOrWhiteSpace(ShopifyBase.AccessToken))
                    {
                        _webClient.Headers.Add("X-Shopify-Access-Token", ShopifyBase.AccessToken);
                    }
                    _webClient.Headers.Add("Content-Type", "application/json");
                    var responseBytes = _webClient.UploadData(url, "DELETE", bytes);
                    return Encoding.UTF8.GetString(responseBytes);
                }
            }
            catch (Exception ex)
            {
                // Every failure, an HTTP error with a body included, becomes a plain Exception
                // with the message only, so no error body is returned here.
                throw new Exception(ex.Message);
            }

        }
    }
}
