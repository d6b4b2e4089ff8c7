// Stand-in for the vendor SDK's Qimen gateway client: it builds a TOP-style call (method, app_key,
// timestamp, sign_method, format, v, customerId = the shop), signs it with md5 over the sorted
// parameters, posts it as a form to the gateway and reads the JSON answer into the response type.
// The gateway address comes from the appSettings key QimenGatewayUrl.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using MS.Qm.SDK.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using QimenCloud.Api;

namespace MS.Qm.Sdk
{
    public abstract class QimenToolsBase
    {
        private const string AppKey = "YOUR_APP_KEY";

        private const string AppSecret = "YOUR_APP_SECRET";

        private static readonly JsonSerializer Reader = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() }
        });

        /// <summary>
        /// Set by callers when the account uses the Qimen route; the stand-in has one route.
        /// </summary>
        public static bool IsQiMen { get; set; }

        protected QimenToolsBase(string shopIdentity, UserInfo user, bool useCache)
        {
            ShopIdentity = shopIdentity;
            User = user;
        }

        public string ShopIdentity { get; }

        public UserInfo User { get; }

        private static string GatewayUrl => ConfigurationManager.AppSettings["QimenGatewayUrl"] ?? "https://eco.taobao.com/router/rest";

        protected T Execute<T>(QimenCloudRequest<T> request) where T : QimenCloudResponse
        {
            var body = Call(request.GetApiName(), request.Id ?? ShopIdentity, request.GetParameters());
            JObject json;
            try
            {
                json = JObject.Parse(body);
            }
            catch (JsonReaderException ex)
            {
                throw new QimenSysException("isv.invalid-response", "The gateway's answer is not JSON: " + body, ex);
            }
            // TOP wraps the answer in one "<api>_response" or "error_response" member.
            JToken node = json;
            if (json.Count == 1 && json.Properties().First().Name.EndsWith("response"))
            {
                node = json.Properties().First().Value;
            }
            var response = node.ToObject<T>(Reader);
            response.Body = body;
            return response;
        }

        /// <summary>
        /// A call of the vendor's own routes: the whole answer, wrapper included, read under its own field names.
        /// </summary>
        protected T ExecuteRaw<T>(string method, string shopIdentity, IDictionary<string, string> parameters) where T : QimenCloudResponse
        {
            var body = Call(method, shopIdentity ?? ShopIdentity, parameters);
            var response = JsonConvert.DeserializeObject<T>(body);
            response.Body = body;
            return response;
        }

        private static string Call(string method, string shopIdentity, IDictionary<string, string> values)
        {
            var parameters = new Dictionary<string, string>(values)
            {
                ["method"] = method,
                ["app_key"] = AppKey,
                ["sign_method"] = "md5",
                ["timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                ["format"] = "json",
                ["v"] = "2.0",
                ["customerId"] = shopIdentity
            };
            parameters["sign"] = Sign(parameters);
            return Post(string.Join("&", parameters.Select(p => p.Key + "=" + HttpUtility.UrlEncode(p.Value))));
        }

        /// <summary>
        /// md5 of secret + k1v1k2v2... + secret, keys in ordinal order, empty values left out, upper-case hex.
        /// </summary>
        internal static string Sign(IDictionary<string, string> parameters)
        {
            var text = new StringBuilder(AppSecret);
            foreach (var item in parameters.Where(p => !string.IsNullOrEmpty(p.Value)).OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                text.Append(item.Key).Append(item.Value);
            }
            text.Append(AppSecret);
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())).Select(b => b.ToString("X2")));
            }
        }

        private static string Post(string form)
        {
            var data = Encoding.UTF8.GetBytes(form);
            var request = (HttpWebRequest)WebRequest.Create(GatewayUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            request.ContentLength = data.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            WebResponse response;
            try
            {
                response = request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = ex.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
