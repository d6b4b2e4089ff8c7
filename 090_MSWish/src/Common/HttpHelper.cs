using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MS.Wish.Common
{
    /// <summary>
    /// Sends the v3 calls: the access token as a Bearer header, requests as query strings or JSON
    /// bodies. An error status still returns its body, which holds the code and message.
    /// </summary>
    public static class HttpHelper
    {
        public static string Get(string url, string accessToken, object request, bool ignoreNull)
        {
            return Send("GET", url + ToQuery(request, ignoreNull), accessToken, null);
        }

        public static string Send(string method, string url, string accessToken, string json)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method;
            req.Accept = "application/json";
            if (!string.IsNullOrEmpty(accessToken))
            {
                req.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
            }
            if (json != null)
            {
                var bytes = Encoding.UTF8.GetBytes(json);
                req.ContentType = "application/json";
                req.ContentLength = bytes.Length;
                using (var stream = req.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            return ReadResponse(req, Encoding.UTF8);
        }

        /// <summary>
        /// Reads the answer, or the body of an error answer when the server sent one.
        /// </summary>
        public static string ReadResponse(WebRequest request, Encoding encoding)
        {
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
            using (var reader = new StreamReader(response.GetResponseStream(), encoding))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The request's JSON fields as "?name=value&amp;..."; with ignoreNull, null fields are left out.
        /// </summary>
        public static string ToQuery(object request, bool ignoreNull)
        {
            if (request == null)
            {
                return string.Empty;
            }
            var json = JsonConvert.SerializeObject(request, new JsonSerializerSettings { NullValueHandling = ignoreNull ? NullValueHandling.Ignore : NullValueHandling.Include });
            var jo = JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            var pairs = jo.Properties().Select(p => p.Name + "=" + HttpUtility.UrlEncode(p.Value.Type == JTokenType.String ? (string)p.Value
                : p.Value.Type == JTokenType.Null ? string.Empty : p.Value.ToString(Formatting.None)));
            var query = string.Join("&", pairs);
            return query.Length == 0 ? string.Empty : "?" + query;
        }
    }
}
