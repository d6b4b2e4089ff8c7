/*
 * Sends signed JSON POST requests to the platform API for one shop and turns the replies into
 * typed responses. Every body passes through GetPostBody, which adds the partner id, shop id and a
 * Unix timestamp. It then goes through the static Post, which computes an Authorization header and
 * retries name-resolution failures and, if allowed, timeouts. The typed Post checks the reply,
 * writes failures to a dated log and throws, and can log successes to a separate file. PostRequest
 * and the string Post return replies unchecked, and the two static locks serialise writes to each
 * log across all instances.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace MS.Shopee.Sdk
{
    public class ShopeeBase : ShopeeToolBase
    {
        protected long _shopId;

        static object _lock = new object();

        static object _lockSuccess = new object();

        protected ShopeeBase(long shopId) : base(shopId)
        {
            _shopId = shopId;
        }

        /// <summary>
        /// Returns only successful replies. A reply that deserializes to null becomes system_error,
        /// and one whose IsSuccess is false becomes "error:msg". Both are logged with url and body
        /// before the exception is thrown.
        /// </summary>
        public TResponse Post<TResponse>(string requestAction, object obj, bool isRetry = true, bool isWriteLog = false) where TResponse : BaseResponseDto
        {
            string url = _apiUrl + requestAction;

            string postBodyStr = GetPostBody(obj);

            string result = Post(url, postBodyStr, isRetry);

            var response = JsonConvert.DeserializeObject<TResponse>(result);
            string sendException = null;
            if (response != null)
            {
                var res = response as BaseResponseDto;
                if (res != null && !res.IsSuccess)
                {
                    sendException = res.error + ":" + res.msg;
                }
            }
            else
            {
                sendException = "system_error:请求异常";
            }

            if (!string.IsNullOrWhiteSpace(sendException))
            {
                WriteLog(url, postBodyStr, result);
                throw new Exception(sendException);
            }

            if (isWriteLog)
            {
                WriteSuccessLog(url, postBodyStr, result);
            }

            return response;
        }

        /// <summary>
        /// 发送请求
        /// 优先使用高版本的post，此post仅用于扩展；
        /// </summary>
        /// <typeparam name="TResponse"></typeparam>
        /// <param name="requestAction"></param>
        /// <param name="obj"></param>
        /// <param name="isRetry"></param>
        /// <returns></returns>
        public TResponse PostRequest<TResponse>(string requestAction, object obj, bool isRetry = true) where TResponse : BaseResponseDto
        {
            // Neither a null nor an unsuccessful reply is checked here, and nothing is logged, so
            // the caller must check both.
            string url = _apiUrl + requestAction;

            string postBodyStr = GetPostBody(obj);

            return JsonConvert.DeserializeObject<TResponse>(Post(url, postBodyStr, isRetry));
        }

        /// <summary>
        /// Returns the raw reply text with no parsing or logging.
        /// </summary>
        public String Post(string requestAction, object obj, bool isRetry = true)
        {
            string postBodyStr = GetPostBody(obj);

            return Post(_apiUrl + requestAction, postBodyStr, isRetry);
        }

        /// <summary>
        /// The argument must serialize to a JSON object, and null gives an empty one. A ShopAccount
        /// property is stripped. JObject.Add throws if partner_id, shopid or timestamp is already
        /// present.
        /// </summary>
        string GetPostBody(object obj)
        {
            JObject jObj = null;
            if (obj == null)
            {
                jObj = new JObject();
            }
            else
            {
                jObj = JObject.Parse(JsonConvert.SerializeObject(obj));
            }
            if (jObj["ShopAccount"] != null)
            {
                jObj.Remove("ShopAccount");
            }
            jObj.Add("partner_id", _partnerId);// 必有
            jObj.Add("shopid", _shopId);// 必有
            // The body is built once per call, so retries in the static Post resend this same
            // timestamp.
            jObj.Add("timestamp", Common.GetDateTimeStampUnix(DateTime.Now));// 必有

            return jObj.ToString(Formatting.None);
        }

        static string Post(string url, string data, bool isTimeoutRetry)
        {
            // Name-resolution failures and, when isTimeoutRetry is set, timeouts share this
            // budget. For example, timeout, name failure, timeout takes the count 2, 1, 0, and the
            // third rethrows, so there are at most three attempts. Any other WebException is
            // rethrown at once, and retries follow without delay.
            int tryCount = 3;
            while (true)
            {
                try
                {
                    using (var httpWebClient = new WebClient())
                    {
                        httpWebClient.Headers["Content-Type"] = "application/json";

                        // The Authorization value is computed from url and body joined by "|", so
                        // it must be built from exactly what is sent.
                        httpWebClient.Headers["Authorization"] = Http.GetAuthorization(url + "|" + data);

                        var result = Encoding.UTF8.GetString(httpWebClient.UploadData(url, Encoding.UTF8.GetBytes(data)));
                        return result;
                    }
                }
                catch (WebException ex)
                {
                    bool isD = false;
                    if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        tryCount--;
                        isD = tryCount == 0;
                    }
                    if (isTimeoutRetry && ex.Status == WebExceptionStatus.Timeout)
                    {
                        tryCount--;
                        isD = tryCount == 0;
                    }
                    bool isRetryable = ex.Status == WebExceptionStatus.NameResolutionFailure
                        || (isTimeoutRetry && ex.Status == WebExceptionStatus.Timeout);
                    if (isD || !isRetryable)
                    {
                        throw;
                    }
                }
            }
        }

        static void WriteLog(string url, string parm, string result)
        {
            lock (_lock)
            {
                WriteLog(DateTime.Now.ToString("yyyy-MM-dd") + ".log", url, parm, result);
            }
        }

        static void WriteSuccessLog(string url, string parm, string result)
        {
            lock (_lockSuccess)
            {
                WriteLog("success" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", url, parm, result);
            }
        }

        static void WriteLog(string fileName, string url, string parm, string result)
        {
            string currentLogPath = null;
            // When the base directory ends in "bin", Replace swaps every "bin" in the path for
            // "Log"; otherwise a Log subfolder is used. The folder is created on first write.
            if (AppDomain.CurrentDomain.BaseDirectory.EndsWith("bin"))
            {
                currentLogPath = AppDomain.CurrentDomain.BaseDirectory.Replace("bin", "Log");
            }
            else
            {
                currentLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            }

            if (!Directory.Exists(currentLogPath))
            {
                Directory.CreateDirectory(currentLogPath);
            }

            var logPath = Path.Combine(currentLogPath, fileName);
            // Each entry is one JSON line with a "u"-format timestamp, appended to the given file.
            var logInfo = JsonConvert.SerializeObject(new
            {
                Time = DateTime.Now.ToString("u"),
                Url = url,
                Parm = parm,
                Result = result
            });
            logInfo += Environment.NewLine;
            File.AppendAllText(logPath, logInfo);
        }
    }
}
