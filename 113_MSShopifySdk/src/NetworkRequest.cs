/*
 * Sends REST calls with an explicit access token and returns the raw response text. Get, Post, Put
 * and Delete all pass through one private Request. Request retries timeouts, DNS failures and 429
 * rate-limit replies, and it logs any other error body before returning that body as the result.
 * So a caller receives either the success body or the error body and must tell them apart. A GET
 * result may also carry the Link header, appended after a separator.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace MS.Shopify.Sdk
{
    public class NetworkRequest
    {
        #region Enums

        /// <summary>
        /// The name of each member is sent as the HTTP verb, so the names must stay upper case.
        /// </summary>
        private enum MethodType
        {
            GET,
            POST,
            PUT,
            DELETE
        }

    #endregion

        #region Static Methods

        /// <summary>
        ///     GET请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <returns>响应结果</returns>
        public static string Get(string url, string accessToken)
        {
            // GET sends no body, so no data parameter is passed.
            return Request(url, accessToken, MethodType.GET);
        }

        /// <summary>
        ///     POST请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="data">请求数据</param>
        /// <returns>响应结果</returns>
        public static string Post(string url, string accessToken, string data = null)
        {
            return Request(url, accessToken, MethodType.POST, data);
        }

        /// <summary>
        ///     PUT请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="data">请求数据</param>
        /// <returns>响应结果</returns>
        public static string Put(string url, string accessToken, string data = null)
        {
            return Request(url, accessToken, MethodType.PUT, data);
        }

        /// <summary>
        ///     DELETE请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="data">请求数据</param>
        /// <returns>响应结果</returns>
        public static string Delete(string url, string accessToken, string data = null)
        {
            return Request(url, accessToken, MethodType.DELETE, data);
        }

        /// <summary>
        ///     提交请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="type">请求方式</param>
        /// <param name="data">请求参数</param>
        /// <returns></returns>
        private static string Request(string url,string accessToken, MethodType type, string data = null)
        {
            // At most three attempts, the same as GraphqlRequest: timeouts, DNS failures and 429
            // responses are retried twice; a third timeout or DNS failure propagates, a third 429
            // body is returned.
            for (int index = 0; index < 3; index++)
            {
                
                try
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    using (var _webClient = new WebClient())
                    {
                        _webClient.Headers.Add("Content-Type", "application/json");

                        if (!string.IsNullOrWhiteSpace(accessToken))
                        {
                            _webClient.Headers.Add("X-Shopify-Access-Token", accessToken);
                        }

                        byte[] responseBytes = null;
                        switch (type)
                        {
                            case MethodType.GET:
                                // A GET with paging returns body, then %line%, then the Link
                                // header, and callers must split on that separator before parsing
                                // JSON; without a Link header the body comes back alone.
                                responseBytes = _webClient.DownloadData(url);
                                //获取response header中的内容
                                var respone = Encoding.UTF8.GetString(responseBytes);
                                var pUrl = _webClient.ResponseHeaders["Link"];
                                if (!string.IsNullOrWhiteSpace(pUrl))
                                {
                                    return respone + "%line%" + pUrl;
                                }
                                else
                                {
                                    return respone;
                                }
                            case MethodType.POST:
                            case MethodType.PUT:
                            case MethodType.DELETE:
                                // A null or blank payload is sent as an empty body.
                                var bytes = string.IsNullOrWhiteSpace(data) ? new byte[0] : Encoding.UTF8.GetBytes(data);
                                // type.ToString() gives POST, PUT or DELETE as the verb.
                                responseBytes = _webClient.UploadData(url, type.ToString(), bytes);
                                return Encoding.UTF8.GetString(responseBytes);

                            default:
                                throw new Exception("无法处理该请求[" + type.ToString() + "]");
                        }
                    }
                }
                catch (WebException e)
                {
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
                            // The 429 response is closed before the wait so its connection is
                            // released for the retry.
                            response.Close();
                            Thread.Sleep(500);
                            continue;
                        }
                        
                        using (var responseStream = e.Response.GetResponseStream())
                        {
                            using (var reader = new StreamReader(responseStream))
                            {
                                string read = reader.ReadToEnd();
                                // Every error body that is returned is also written to the daily
                                // log, together with the URL and the payload.
                                Log.WriteLog(url, data, read);
                                return read;
                            }
                        }
                    }
                    // A WebException without a response, for example a timeout on the third
                    // attempt, is rethrown unchanged.
                    throw;
                }
                
            }
            throw new Exception("三次尝试请求Shopify失败，请稍后再试。");
        }

        #endregion

    }
}
