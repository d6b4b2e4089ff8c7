/*
 * Sends calls to the Shopee v2 API and returns their responses, either as raw text or deserialized
 * with Json.NET. The string-returning HttpRequest builds the token URL, stores it in the
 * thread-static requestUrl and returns the body, including the body of an HTTP error. Request<T>
 * builds on it: it checks the parsed result, logs, and throws on failure. The upload helpers send
 * multipart posts through RestSharp instead. Each sender first sets the process-wide TLS 1.2 and
 * certificate-check settings of ServicePointManager, and WriteLog uses a shared lock so that
 * appends to the log files happen one at a time.
 */
using MS.Shopee.Sdk2.RequestModel.MediaSpace;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using MS.Shopee.Sdk2.Enum;
using RestSharp;
using Method = RestSharp.Method;

namespace MS.Shopee.Sdk2
{
    public class HttpHelper
    {
        /// <summary>
        /// This value is computed once, when the type is initialized, so a long-running process
        /// keeps writing success logs under that first day's name.
        /// </summary>
        public static string successFileName = DateTime.Now.ToString("yyyy-MM-dd") + ".log";

        /// <summary>
        /// Used as the lock by WriteLog, so threads that log at the same time append to the file
        /// one after another.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// Set only by the string-returning HttpRequest, then read by Request&lt;T&gt; for logging.
        /// It holds the URL of the most recent such call on the current thread.
        /// </summary>
        [ThreadStatic]
        public static string requestUrl = "";
        /// <summary>
        /// 将对象换成url请求字符串拼接形式
        /// </summary>
        /// <param name="urlParam">对象</param>
        /// <returns></returns>
        public static string GetUrlString(object urlParam,string extraParam="")
        {
            // The object goes through JSON and back into a dictionary, so its pairs come out under
            // their serialized names. For example, {a=1, b=null} with extraParam "x=2" first
            // builds "&a=1&x=2&". Trimming the last '&' leaves "&a=1&x=2". Null values and the
            // ShopAccount key are skipped.
            StringBuilder builder = new StringBuilder();
            if (urlParam != null)
            {
                // While urlParam is non-null, the result starts with '&', so it can follow query
                // parameters that are already on a URL. If nothing else is added, the trim reduces
                // this lone '&' to "".
                builder.Append("&");
                Dictionary<string, object> m= JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(urlParam));
                
                if (m!=null)
                {
                    foreach (var key in m)
                    {
                        if (key.Value != null && key.Key!= "ShopAccount")
                        {
                            builder.Append(key.Key + "=" + HttpUtility.UrlEncode(key.Value.ToString()) + "&");
                        }
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(extraParam))
            {
                builder.Append(extraParam+"&");
            }
            return builder.ToString().TrimEnd('&');
        }

        /// <summary>
        /// 公用请求方法
        /// </summary>
        /// <typeparam name="T">ResponseDto</typeparam>
        /// <param name="apiPath">请求路径(不带域名)</param>
        /// <param name="paramData">请求Json字符串</param>
        /// <param name="requestMethod">请求方式：GET或POST</param>
        /// <param name="isWriteLog">是否写日志</param>
        /// <param name="isCN">是否是中国区域使用</param>
        /// <returns>返回Response</returns>
        public static T Request<T>(string apiPath, string paramData, RequestMethodEnum requestMethod = RequestMethodEnum.POST, bool isWriteLog = false, bool isCN = false)
        {
            // Request<T> must run on the same thread as this call, because the logs below read the
            // thread-static requestUrl that it sets.
            string result = HttpRequest(apiPath, paramData, requestMethod, isCN);
            var response = JsonConvert.DeserializeObject<T>(result);
            string resultError = null;
            // A null result, for example from an empty body, is treated as a failure. Only types
            // that derive from BaseResponseDto get the IsSuccess check; any other non-null T is
            // passed through unchecked.
            if (response != null)
            {
                var data = response as Sdk2.ResponseModel.BaseResponseDto;
                if (data != null)
                {
                    if (data.IsSuccess == false)
                    {
                        resultError = data.error + ":" + data.message;
                    }
                }
            }
            else
            {
                resultError = "system_error:请求异常";
            }

            if (!string.IsNullOrWhiteSpace(resultError))
            {
                // Failures are always logged to the default daily .txt file, whatever isWriteLog
                // says, before the "error:message" text is thrown.
                WriteLog(requestUrl, paramData, result);
                throw new Exception(resultError);
            }

            if (isWriteLog)
            {
                WriteLog(requestUrl, paramData, result, successFileName);
            }

            return response;
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="apiPath"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static T UploadRequest<T>(string apiPath, UploadVideoPartRequestModel info,string fileName)
        {
            // This local hides the thread-static field, so uploads never change the URL that
            // Request<T> logs.
            var requestUrl = Common.GetHttpUrlByToken("/api/v2" + apiPath, false);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            var result = "";
            try
            {
                var client = new RestClient(requestUrl);
                //设置超时时间为-1解决无响应问题
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddParameter("content_md5",info.content_md5);
                request.AddParameter("part_seq",info.part_seq);
                request.AddParameter("video_upload_id", info.video_upload_id);
                request.AddFile("part_content",info.part_content,fileName);
                // RestSharp reports transport failures through ErrorException rather than by
                // throwing. They are wrapped here, so they escape the WebException catch below.
                IRestResponse response = client.Execute(request);
                if (response.ErrorException != null)
                {
                    throw new Exception(response.ErrorMessage, response.ErrorException);
                }
                result = response.Content;
            }
            catch (WebException ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return JsonConvert.DeserializeObject<T>(result);
        }


        /// <summary>
        /// Downloads the resource at path with a plain GET and returns its raw bytes for use as an
        /// upload part.
        /// </summary>
        private static byte[] GetBytes(string path)
        {
            var client = new RestClient(path);
            client.Timeout = -1;
            var request = new RestRequest(Method.GET);
            request.AlwaysMultipartFormData = true;
            IRestResponse response = client.Execute(request);
            return response.RawBytes;
        }

        public static T HttpRequest<T>(string apiPath,string path)
        {
            // This URL carries no token, unlike the other API calls.
            var requestUrl = Common.GetHttpUrlByNoToken("/api/v2" + apiPath);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            var result = "";
            try
            {
                var client = new RestClient(requestUrl);
                //设置超时时间为-1解决无响应问题
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                // A path that names an existing local file is attached directly. Any other path is
                // treated as a remote URL: it is downloaded and sent under a random GUID name with
                // a .jpg extension.
                if (File.Exists(path))
                {
                    request.AddFile("image",path);
                }
                else
                {
                    var img = GetBytes(path);
                    request.AddFile("image", img,string.Format("{0}.jpg",Guid.NewGuid()));
                }
                IRestResponse response = client.Execute(request);
                if (response.ErrorException != null)
                {
                    throw new Exception(response.ErrorMessage, response.ErrorException);
                }
                result = response.Content;
            }
            catch (WebException ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return JsonConvert.DeserializeObject<T>(result);
        }

        /// <summary>
        /// HTTP请求方法
        /// </summary>
        /// <param name="apiPath">请求路径(不带域名)</param>
        /// <param name="paramData">请求json字符串</param>
        /// <param name="requestMethod">请求方式</param>
        /// <param name="isCN">是否是中国站请求</param>
        /// <returns></returns>
        public static string HttpRequest(string apiPath, string paramData, RequestMethodEnum requestMethod = RequestMethodEnum.POST, bool isCN = false)
        {
            // Stores the URL in the thread-static field so that Request<T> can log it. For GET,
            // paramData is appended to the URL as is, and no body is sent.
            requestUrl = Common.GetHttpUrlByToken("/api/v2" + apiPath, isCN);
            if (requestMethod == RequestMethodEnum.GET)
            {
                requestUrl = requestUrl + paramData;
            }
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;

            try
            {
                string resulte = string.Empty;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
                request.ContentType = "application/json";
                request.Method = requestMethod.ToString();
                if (requestMethod != RequestMethodEnum.GET)
                {
                    // ContentLength is the UTF-8 byte count. StreamWriter also writes UTF-8 by
                    // default, so the declared length matches the bytes written.
                    request.ContentLength = Encoding.UTF8.GetByteCount(paramData);
                    using (Stream s = request.GetRequestStream())
                    {
                        using (StreamWriter sw = new StreamWriter(s))
                        {
                            if (!string.IsNullOrWhiteSpace(paramData))
                            {
                                sw.Write(paramData);
                            }
                        }
                    }
                }
                using (Stream s = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(s))
                    {
                        resulte = sr.ReadToEnd();
                    }
                }
                return resulte;
            }
            catch (WebException ex)
            {
                // Only failures with no HTTP response, such as DNS or connection errors, are
                // rethrown. A 4xx or 5xx body is returned like a success, so callers such as
                // Request<T> can read its error and message fields.
                if (ex.Response == null)
                {
                    throw;
                }
                using (Stream stream = ex.Response.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        // http 请求返回 byte[] 
        public static string GetByteByRemoteURL(string apiPath, string paramData)
        {
            byte[] buffer;
            // WebClient.UploadData sends a POST by default.
            var url = Common.GetHttpUrlByToken("/api/v2" + apiPath, false);
            using (WebClient wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/json";
                buffer = wc.UploadData(url, Encoding.UTF8.GetBytes(paramData));
            }
            string content = Encoding.UTF8.GetString(buffer);
            // A JSON error body is told apart from file data by the presence of the words
            // "message" and "error". That text is returned as it is. Any other reply is returned
            // as Base64 of the raw bytes.
            if (content != null && content.Contains("message") && content.Contains("error"))
            {
                return content;
            }
            return Convert.ToBase64String(buffer);
        }

        /// <summary>
        /// HTTPPost方法
        /// </summary>
        /// <param name="url"></param>
        /// <param name="paramData"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string paramData)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            try
            {
                string resulte = string.Empty;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "application/json";
                request.Method = "POST";
                if (!string.IsNullOrWhiteSpace(paramData))
                {
                    request.ContentLength = Encoding.UTF8.GetByteCount(paramData);
                }

                using (Stream s = request.GetRequestStream())
                {
                    using (StreamWriter sw = new StreamWriter(s))
                    {
                        if (!string.IsNullOrWhiteSpace(paramData))
                        {
                            sw.Write(paramData);
                        }

                    }
                }
                using (Stream s = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(s))
                    {
                        resulte = sr.ReadToEnd();
                    }
                }
                return resulte;
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    throw;
                }
                using (Stream stream = ex.Response.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }
        /// <summary>
        /// Accepts the server certificate only when the SSL policy check reports no errors.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        private static void WriteLog(string url, string parm, string result,string filename=null)
        {
            lock (_lock)
            {
                string directoryPath = null;
                //根据当前运行的环境，指定日志存放的路径
                //web环境下：需要把逻辑层的目录，定位到解决方案Web项目的根目录
                if (AppDomain.CurrentDomain.BaseDirectory.EndsWith("bin"))
                {
                    // Replace changes every "bin" in the path, not just the last segment. For
                    // example, "C:\site\bin" becomes "C:\site\Log".
                    directoryPath = AppDomain.CurrentDomain.BaseDirectory.Replace("bin", "Log");
                }
                else
                {
                    directoryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                }
                //如果说不存在该日志文件夹，则创建
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                //根据当前日期生成对应的日志文件名
                string filePath = string.Empty;
                if (string.IsNullOrEmpty(filename)) {
                    // Without a file name, the log goes to a file named after the current date,
                    // such as "2000-01-31.txt". Success logs pass successFileName, which has a
                    // .log extension.
                    filePath = Path.Combine(directoryPath, DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
                }
                else
                {
                    filePath = Path.Combine(directoryPath, filename);
                }
                //把日志信息对象转化成JSON字符串
                string resultStr = JsonConvert.SerializeObject(new { url = "Shopee.ApiError:" + url, parm = parm, result = result });

                resultStr = resultStr + "\r\n";
                resultStr = resultStr + "-----------------------分割线---------------------------------";
                resultStr = resultStr + "\r\n";

                //把日志内容写入到对应的文件中去
                File.AppendAllText(filePath, resultStr);

            }

        }
    }
}
