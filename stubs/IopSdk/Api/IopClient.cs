// Stand-in for the IOP gateway SDK: signs a call with the app secret, sends it to the gateway and reads the reply.
using Iop.Api.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Iop.Api
{
    public class IopClient
    {
        private readonly string _serverUrl;
        private readonly string _appKey;
        private readonly string _appSecret;
        private string _signMethod = "sha256";
        private string _logLevel;

        public IopClient(string serverUrl, string appKey, string appSecret)
        {
            _serverUrl = serverUrl.TrimEnd('/');
            _appKey = appKey;
            _appSecret = appSecret;
        }

        public void SetSignMethod(string signMethod) { _signMethod = signMethod; }

        /// <summary>"INFO" writes each call and its reply to the trace listeners.</summary>
        public void SetLogLevel(string logLevel) { _logLevel = logLevel; }

        /// <summary>Every call the SDK parts make is method-style, so that is the way served.</summary>
        public IopResponse Execute(IopRequest request, string accessToken)
        {
            return Execute(request, accessToken, GopProtocolEnum.TOP);
        }

        /// <summary>
        /// The protocol argument is ignored here. Every call goes to /sync with the API name sent
        /// as "method", while the SDK can also send GOP-style calls, which put the API name in the
        /// address path.
        /// </summary>
        public IopResponse Execute(IopRequest request, string accessToken, GopProtocolEnum protocol)
        {
            var system = new Dictionary<string, string>
            {
                ["method"] = request.ApiName,
                ["app_key"] = _appKey,
                ["sign_method"] = _signMethod,
                ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString()
            };
            if (!string.IsNullOrEmpty(accessToken)) system["session"] = accessToken;
            if (request.Simplify != null) system["simplify"] = request.Simplify;

            // Files are sent but not signed; null values are neither.
            var api = request.ApiParameters.Where(p => p.Value != null).ToDictionary(p => p.Key, p => p.Value);
            system["sign"] = Sign(system.Concat(api.Where(p => !system.ContainsKey(p.Key))));

            bool isGet = string.Equals(request.HttpMethod, "GET", StringComparison.OrdinalIgnoreCase);
            var web = (HttpWebRequest)WebRequest.Create(_serverUrl + "/sync?" + Query(isGet ? system.Concat(api) : system));
            web.Method = isGet ? "GET" : "POST";
            foreach (var header in request.HeaderParameters) web.Headers[header.Key] = header.Value;
            if (!isGet) WriteBody(web, api, request.FileParameters);

            string body = ReadBody(web);
            if (_logLevel == "INFO") Trace.WriteLine("IOP " + web.Method + " " + web.RequestUri + " -> " + body);
            return Parse(body);
        }

        /// <summary>HMAC-SHA256 with the app secret over every key and value, keys in ordinal order; upper-case hex.</summary>
        private string Sign(IEnumerable<KeyValuePair<string, string>> parameters)
        {
            if (_signMethod != "sha256") throw new NotSupportedException("sign method " + _signMethod);
            var text = new StringBuilder();
            foreach (var p in parameters.OrderBy(p => p.Key, StringComparer.Ordinal)) text.Append(p.Key).Append(p.Value);
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_appSecret)))
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())).Select(b => b.ToString("X2")));
        }

        private static string Query(IEnumerable<KeyValuePair<string, string>> parameters)
        {
            return string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        private static void WriteBody(HttpWebRequest web, Dictionary<string, string> api, IDictionary<string, FileItem> files)
        {
            byte[] data;
            if (files.Count == 0)
            {
                web.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
                data = Encoding.UTF8.GetBytes(Query(api));
            }
            else
            {
                string boundary = "----iop" + Guid.NewGuid().ToString("N");
                web.ContentType = "multipart/form-data;charset=utf-8;boundary=" + boundary;
                var stream = new MemoryStream();
                void Text(string s) { byte[] b = Encoding.UTF8.GetBytes(s); stream.Write(b, 0, b.Length); }
                foreach (var p in api)
                    Text("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.Key + "\"\r\n\r\n" + p.Value + "\r\n");
                foreach (var f in files)
                {
                    Text("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"; filename=\"" + f.Value.FileName
                        + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    stream.Write(f.Value.Content, 0, f.Value.Content.Length);
                    Text("\r\n");
                }
                Text("--" + boundary + "--\r\n");
                data = stream.ToArray();
            }
            using (Stream s = web.GetRequestStream()) s.Write(data, 0, data.Length);
        }

        /// <summary>A failed status still has its body read: the gateway puts its error there.</summary>
        private static string ReadBody(HttpWebRequest web)
        {
            WebResponse response;
            try { response = web.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { response = ex.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>The status fields stand at the top of the reply, or inside its error_response.</summary>
        private static IopResponse Parse(string body)
        {
            var result = new IopResponse { Body = body };
            try
            {
                JObject json = JObject.Parse(body);
                JObject status = json["error_response"] as JObject ?? json;
                result.Type = (string)status["type"];
                result.Code = (string)status["code"];
                result.Message = (string)(status["message"] ?? status["msg"]);
                result.SubCode = (string)status["sub_code"];
                result.SubMessage = (string)status["sub_msg"];
                result.RequestId = (string)status["request_id"];
            }
            catch (JsonReaderException)
            {
            }
            return result;
        }
    }
}
