/*
 * Holds the endpoint settings and HTTP plumbing used to talk to the EbayCL service. The static
 * constructor picks sandbox or production values and lets an appSettings entry override the
 * endpoints. Oauth exchanges the account details for a token and saves them together as a
 * four-entry credential array. ValidationLogin, QueryParams and Data read that array back through
 * GetCusPas, and GetInterfaceWay combines them into a POST sent by Webclient.
 */
namespace JSON.GTA.Logistics.EbayCL
{
    using System;
    using JSON.GTA.Utilities;
    using System.Net;
    using System.IO;
    using System.Text;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json;
    using System.Diagnostics;
    using ControlLibrary;
    using System.Collections.Generic;

    public static class Helper
    {
        /// <summary>
        /// Set once in the static constructor. Url is the base to which operation names are
        /// appended, and Host is sent as the request Host header.
        /// </summary>
        public static readonly string GetURL;
        public static readonly string ClientId;
        public static readonly string Secret;

        public static readonly string Redirect_uri;
        public static readonly string Url;

        public static readonly string Host;

        /// <summary>
        /// Writes one info log line with the API name, the request parameters and the response.
        /// </summary>
        public static void LoggerInfo(string apiName, string dictParam, object reponse)
        {
            Logger.Info(string.Format("EbayCL请求参数：{0} => {1} ---> Jumia返回结果：{2}", apiName, dictParam, reponse));
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so Logger is ready for
        /// every member.
        /// </summary>
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        static Helper()
        {
            Redirect_uri = "http://www.shipdesk.example/Login/apilogin.aspx";
            if (LogisticsHelper.IsSandBox())
            {
                Url = "https://sandbox.edisebay.com/v1/api/";
                Host = "sandbox.edisebay.com";
                ClientId = "YOUR_SANDBOX_CLIENT_ID";
                Secret = "YOUR_SANDBOX_CLIENT_SECRET";
                GetURL = "https://openapi-release.EbayCL.cn/";
            }
            else
            {
                ClientId = "YOUR_CLIENT_ID";
                Secret = "YOUR_CLIENT_SECRET";
                GetURL = "https://openapi.EbayCL.cn/";
                Url = "https://api.edisebay.com/v1/api/";
                Host = "api.edisebay.com";
            }
            // appSettings "EbayCL:Host" (a site root ending in "/") points the plug-in at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["EbayCL:Host"];
            // An override replaces the three endpoint values. A root with a trailing slash gives
            // Url as that root plus "v1/api/" and Host as its authority (host and any non-default
            // port). ClientId and Secret keep the values chosen above.
            if (!string.IsNullOrEmpty(host))
            {
                GetURL = host;
                Url = host + "v1/api/";
                Host = new Uri(host).Authority;
            }
        }

        public static string[] GetCusPas()
        {
            // Returns the saved EbayCL credential array. After a successful Oauth it holds the
            // three login values followed by the token at index 3.
            return LogisticsClientHelper.Read(JSON.GTA.Logistics.LogisticsCompany.EbayCL);
        }

        public static bool ValidationLogin()
        {
            string[] credentials = GetCusPas();
            // Only the first three entries are checked. When any of them is blank, the login
            // window decides the result.
            if (credentials != null && !string.IsNullOrWhiteSpace(credentials[0]) && !string.IsNullOrWhiteSpace(credentials[1]) && !string.IsNullOrWhiteSpace(credentials[2]))
            {
                return true;
            }
            return LoginWindow.ShowWindow();
        }

        public static void Open(string fileName)
        {
            // Opens the file with its associated program only after a yes answer. Any start
            // failure is shown as a message instead of thrown.
            if (MessageBoxHelper.ConfirmYesNo("是否打开当前文档？"))
            {
                try
                {
                    System.Diagnostics.Process.Start(fileName);
                }
                catch
                {
                    MessageBoxHelper.ShowMessage(string.Format("无法打开文件：{0}，请检查是否安装相关软件", fileName));
                }

            }
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        public static void Oauth(string arg1, string arg2, string arg3)
        {
            // For the token request, arg1 and arg2 are trimmed and joined by a colon to form the
            // Basic credentials; for example, "a" and "b" are sent as the Base64 of "a:b". The
            // request body is empty.
            string url = string.Format(Helper.Url + "FetchToken");
            var dirs = new Dictionary<string, string>();
            dirs.Add("Content-Type", "application/json");
            string results = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{arg1.Trim()}:{arg2.Trim()}"));
            dirs.Add("Authorization", string.Format("Basic {0}", results));
            dirs.Add("Accept", "application/json, application/xml, text/json, text/x-json, text/javascript, text/xml");
            dirs.Add("Host", Helper.Host);
            try
            {
                JObject response = JObject.Parse(Webclient(url, dirs, ""));
                if (((string)response["status"]["resultCode"]).Equals("200"))
                {
                    // On success it saves the untrimmed arguments plus the returned token, the
                    // layout that GetCusPas, ValidationLogin and QueryParams rely on.
                    LogisticsClientHelper.Save(JSON.GTA.Logistics.LogisticsCompany.EbayCL, new string[] { arg1, arg2, arg3, (string)response["token"] });
                }
                else
                {
                    // The text GetError gives for a known code is preferred. Otherwise the
                    // service's own status message becomes the exception text.
                    if (!string.IsNullOrWhiteSpace(GetError((string)response["status"]["resultCode"])))
                    {
                        throw new Exception(GetError((string)response["status"]["resultCode"]));
                    }
                    throw new Exception((string)response["status"]["message"]);
                }
            }
            catch (Exception ex)
            {
                // Parse, lookup and request failures all reach the caller as exceptions.
                throw ex;
            }

        }

        /// <summary>
        /// Translates a result code string into a message. Unlisted codes, including "200", give an
        /// empty string, which Oauth treats as having no known message.
        /// </summary>
        public static string GetError(string code)
        {
            switch (code)
            {
                case "33":
                return "账号错误";
                case "201":
                return "Created";
                case "206":
                return "部分处理成功，需要根据响应data部分resultCode分析";
                case "401":
                return "认证失败，需要检查凭证是否正确";
                case "403":
                return "Forbidden";
                case "404":
                return "资源不存在，需要检查URI是否正确";
                case "405":
                return "资源的方法不支持，需要检查Http method是否正确";
                case "406":
                return "请求接收的数据类型不支持，需要检查Accept请求头";
                case "415":
                return "请求数据格式不正确，需要检查Content-Type请求头";
                case "500":
                return "业务处理错误，需要根据子错误代码分析";
                case "503":
                return "服务不可用，服务器目前无法使用（由于超载或停机维护），通常只是暂时状态。";
                default:
                return "";
            }
        }

        /// <summary>
        /// 时间戳
        /// </summary>
        public static long Tmestamp()
        {
            // This gives milliseconds since the Unix epoch, 1970-01-01 00:00 UTC, measured from UTC
            // now.
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        /// <summary>
        /// QueryParams
        /// </summary>
        public static Dictionary<string, string> QueryParams()
        {
            // Builds the headers for authenticated calls. The Bearer token is entry 3 of the saved
            // credentials, so Oauth must have succeeded first.
            Dictionary<string, string> dirs = new Dictionary<string, string>();
            var param = Helper.GetCusPas();
            dirs.Add("Content-Type", "application/json");
            dirs.Add("Authorization", string.Format("Bearer {0}", param[3]));
            dirs.Add("Accept", "application/json, application/xml, text/json, text/x-json, text/javascript, text/xml");
            dirs.Add("Host", Helper.Host);
            return dirs;
        }

        public static string Data()
        {
            // customerCode comes from entry 2 of the saved credentials. Tmestamp is called twice,
            // so the number inside referenceNumber and the timestamp value can differ by a
            // millisecond.
            var data = new
            {
                customerCode = GetCusPas()[2],
                referenceNumber = "JSON-" + Tmestamp().ToString(),
                timestamp = Tmestamp(),
                trackingNumbers = new { pageIndex = 1, pageSize = 1000 }
            };
            return JsonConvert.SerializeObject(data);
        }

        public static string GetInterfaceWay(InterfaceWay interfaceWay)
        {
            // The enum member's name is the operation path appended to Url.
            return Webclient(Url + interfaceWay.ToString(), QueryParams(), Data());

        }

        /// <summary>
        /// WebClient 请求
        /// </summary>
        public static string Webclient(string url, Dictionary<string, string> queryParams, string data = "")
        {
            //上传POST数据  
            HttpWebRequest postRequest = (HttpWebRequest)WebRequest.Create(url);
            // Timeout is in milliseconds, so this is 10 seconds.
            postRequest.Timeout = 10000;
            postRequest.Method = "POST";
            if (queryParams.Count > 0)
            {
                foreach (var item in queryParams)
                {
                    // Content-Type, Accept and Host are restricted headers on HttpWebRequest that
                    // Headers.Add rejects, so they go to their own properties. Every other key
                    // goes into Headers.
                    if (item.Key == "Content-Type")
                    {
                        postRequest.ContentType = item.Value.Trim();
                    }
                    else if (item.Key == "Accept")
                    {
                        postRequest.Accept = item.Value.Trim();
                    }
                    else if (item.Key == "Host")
                    {
                        postRequest.Host = item.Value.Trim();
                    }
                    else
                    {
                        postRequest.Headers.Add(item.Key, item.Value.Trim());
                    }
                }
            }
            // An empty data string sends a zero-length body, as Oauth does.
            byte[] postData = Encoding.UTF8.GetBytes(data);
            // Called before GetRequestStream opens the connection, so its settings apply to this
            // request.
            JSON.GTA.Utilities.RequestHelper.CreateSecurityProtocol();
            using (Stream stream = postRequest.GetRequestStream())
            {
                stream.Write(postData, 0, postData.Length);
                stream.Close();
            }
            //获取响应  
            postRequest.CookieContainer = new CookieContainer();
            // GetResponse throws WebException for error HTTP statuses, so the else branch only
            // sees successful responses whose status description is not "OK".
            using (HttpWebResponse response = (HttpWebResponse)postRequest.GetResponse())
            {
                if (response.StatusDescription == "OK")
                {
                    var myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8"));
                    string retString = myStreamReader.ReadToEnd();
                    response.Close();
                    return retString;
                }
                else
                {
                    throw new Exception("请求失败,麻烦检查账号和密码");
                }
            }
        }
    }
}
