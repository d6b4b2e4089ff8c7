using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace MS.Shopee.Sdk2.Clients
{
    /// <summary>
    /// Transport of the ShopeeBase family: sends to a URL that UrlBuilder has already signed and
    /// hands back the body. Failures are logged always, successes when asked.
    /// </summary>
    public static class Http
    {
        /// <summary>
        /// POSTs a JSON body and returns the reply text.
        /// </summary>
        public static string Post(string url, string data, bool logSuccess)
        {
            return Log(url, data, Encoding.UTF8.GetString(Post(url, data)), logSuccess);
        }

        /// <summary>
        /// POSTs a JSON body and returns the raw reply, which may be a file such as a PDF label.
        /// </summary>
        public static byte[] Post(string url, string data)
        {
            return Send(url, "POST", Encoding.UTF8.GetBytes(data ?? ""));
        }

        public static string Get(string url, bool logSuccess = false)
        {
            return Log(url, null, Encoding.UTF8.GetString(Send(url, "GET", null)), logSuccess);
        }

        /// <summary>
        /// Multipart form POST: byte[] values go as file parts named fileName, the rest as fields.
        /// </summary>
        public static string PostUpload(string url, Dictionary<string, object> paramData, string fileName)
        {
            var client = new RestClient(url);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            foreach (var item in paramData)
            {
                if (item.Value is byte[] bytes)
                {
                    request.AddFile(item.Key, bytes, fileName);
                }
                else
                {
                    request.AddParameter(item.Key, item.Value);
                }
            }
            IRestResponse response = client.Execute(request);
            return Log(url, null, response.Content, false);
        }

        private static byte[] Send(string url, string method, byte[] body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.ContentType = "application/json";
            if (body != null)
            {
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            try
            {
                using (var response = request.GetResponse())
                {
                    return ReadAll(response);
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // An error status still carries the platform's JSON error body.
                using (ex.Response)
                {
                    return ReadAll(ex.Response);
                }
            }
        }

        private static byte[] ReadAll(WebResponse response)
        {
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private static string Log(string url, string data, string result, bool logSuccess)
        {
            if (IsError(result))
            {
                Sdk2.Log.WriteLog(url, data, result);
            }
            else if (logSuccess)
            {
                Sdk2.Log.WriteSuccessLog(url, data, result);
            }
            return result;
        }

        /// <summary>
        /// A reply that is no JSON object, or whose "error" field is set, is a failure.
        /// </summary>
        private static bool IsError(string result)
        {
            try
            {
                return !string.IsNullOrEmpty((string)JObject.Parse(result)["error"]);
            }
            catch (JsonException)
            {
                return true;
            }
        }
    }
}
