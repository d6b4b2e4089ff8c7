/*
 * Sends GET requests and signed JSON POST requests with WebClient, repeating some network failures
 * and logging failed calls through Log. A reply whose JSON carries a non-blank error field becomes
 * an exception. An HTTP error status that still has a body returns that body as if it were a
 * normal reply, and the caller must inspect it. GetAuthorization supplies the HMAC signature used
 * on the POST path.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace MS.Shopee.Sdk
{
    internal class ERPHttp
    {
        public static string DownloadGet(string url)
        {
            // DNS and timeout failures share this count of three repeats, so there are at most
            // four attempts before the error surfaces.
            int sendCount = 3;

            while (true)
            {
                try
                {
                    using (WebClient wc = new WebClient())
                    {
                        var result = Encoding.UTF8.GetString(wc.DownloadData(url));
                        // The body must be JSON; a non-JSON reply makes Parse throw, and that
                        // exception is not a WebException, so it is not repeated.
                        var jobject = JObject.Parse(result);
                        if (!string.IsNullOrWhiteSpace(jobject.Value<string>("error")))
                        {
                            Log.WriteLog(url, string.Empty, result);
                            var request_id = jobject.Value<string>("request_id");
                            // This plain Exception is thrown inside try, but the WebException
                            // handler below skips it, so it reaches the caller without a repeat.
                            throw new Exception($"request_id:{request_id},msg:{Common.GetErrorCn(jobject.Value<string>("msg"))}");
                        }

                        return result;
                    }
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.NameResolutionFailure && sendCount > 0)
                    {
                        sendCount--;
                        continue;
                    }
                    if (ex.Status == WebExceptionStatus.Timeout && sendCount > 0)
                    {
                        sendCount--;
                        continue;
                    }

                    // Error statuses such as 4xx or 5xx arrive as a WebException with a Response;
                    // its body is logged and returned rather than thrown.
                    if (ex.Response != null)
                    {
                        using (HttpWebResponse hwr = ex.Response as HttpWebResponse)
                        {
                            using (var streamReader = new System.IO.StreamReader(hwr.GetResponseStream(), System.Text.Encoding.UTF8))
                            {
                                var responseText = streamReader.ReadToEnd();
                                Log.WriteLog(url, string.Empty, responseText);
                                return responseText;
                            }
                        }
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Defaults are logging on and timeout repeats off.
        /// </summary>
        public static string DownloadPost(string url, string data)
        {
            return DownloadPost(url,data,true,false);
        }
        public static string DownloadPost(string url, string data,bool isLog,bool isRetry)
        {
            int sendCount = 3;
            while (true)
            {
                try
                {
                    using (WebClient wc = new WebClient())
                    {
                        wc.Headers["Content-Type"] = "application/json";
                        // The signature covers the URL and body joined by a pipe, e.g. url "h/p"
                        // and body "{}" sign "h/p|{}", so the body sent must be exactly the string
                        // signed.
                        wc.Headers[HttpRequestHeader.Authorization] = GetAuthorization(url + "|" + data);

                        var result = Encoding.UTF8.GetString(wc.UploadData(url, Encoding.UTF8.GetBytes(data)));

                        var jobject = JObject.Parse(result);
                        if (!string.IsNullOrWhiteSpace(jobject.Value<string>("error")))
                        {
                            if (isLog)
                            {
                                Log.WriteLog(url, data, result);
                            }
                            var request_id = jobject.Value<string>("request_id");
                            throw new Exception($"request_id:{request_id},msg:{Common.GetErrorCn(jobject.Value<string>("msg"))}");
                        }
                        return result;
                    }
                }
                catch (WebException ex)
                {
                    // Every WebException is logged before the repeat check, so a call that repeats
                    // three times can write four entries.
                    if (isLog)
                    {
                        Log.WriteLog(url, data, ex.ToString());
                    }

                    if (ex.Status == WebExceptionStatus.NameResolutionFailure && sendCount > 0)
                    {
                        sendCount--;
                        continue;
                    }
                    // Timeouts repeat only when isRetry is true, while name-resolution failures
                    // repeat regardless; both draw on the same count.
                    if (isRetry && ex.Status == WebExceptionStatus.Timeout && sendCount > 0)
                    {
                        sendCount--;
                        continue;
                    }

                    if (ex.Response != null)
                    {
                        using (HttpWebResponse hwr = ex.Response as HttpWebResponse)
                        {
                            using (var streamReader = new System.IO.StreamReader(hwr.GetResponseStream(), System.Text.Encoding.UTF8))
                            {
                                var responseText = streamReader.ReadToEnd();
                                if (isLog)
                                {
                                    Log.WriteLog(url, data, responseText);
                                }
                                return responseText;
                            }
                        }
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the lowercase hex HMAC-SHA256 of param, keyed with the config Key as UTF-8
        /// bytes, always 64 characters long.
        /// </summary>
        public static string GetAuthorization(string param)
        {
            StringBuilder authorization = new StringBuilder();
            using (HMACSHA256 hmc = new HMACSHA256(Encoding.UTF8.GetBytes(V2.ShopeeConfig.Instance.Key)))
            {
                var hashResult=hmc.ComputeHash(Encoding.UTF8.GetBytes(param));
                for (int i = 0; i < hashResult.Length; i++)
                {
                    authorization.Append(hashResult[i].ToString("x2")); //16进制转换
                }
            };
            return authorization.ToString();
        }
    }
}
