/*
 * Sends synchronous HTTP requests through HttpWebRequest and returns the response body as a
 * string. HttpGet and HttpPost both hand off to WebHttp. WebHttp sets a JSON content type, writes
 * an optional UTF-8 body with optional extra headers, then reads the whole response.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace MS.Shopify.Sdk.DAL
{
    public static class HttpHelper
    {
        public static string HttpGet(string url)
        {
            return WebHttp(url, null, "Get");
        }

        //转发POST
        public static string HttpPost(string url, string paramData, Dictionary<string, string> headerDic = null)
        {
            return WebHttp(url, paramData, "POST", headerDic);
        }

        /// <summary>
        /// 按照格式中服务端类型说明，向服务端发起POST请求
        /// </summary>
        public static string WebHttp(string url, string paramData, string method = "POST", Dictionary<string, string> headerDic = null)
        {
            string ret = string.Empty;
            var webReq = (HttpWebRequest)WebRequest.Create(url);
            webReq.Method = method;
            webReq.ContentType = "application/json";
            // Custom headers are added only inside this branch, so a call with an empty body sends
            // none of the headerDic entries.
            if (!string.IsNullOrEmpty(paramData))
            {
                // Length is counted in UTF-8 bytes, which matches StreamWriter's default encoding;
                // for example "é" counts as 2, not 1.
                webReq.ContentLength = Encoding.UTF8.GetByteCount(paramData);
                if (headerDic != null && headerDic.Count > 0)
                {
                    foreach (var item in headerDic)
                    {
                        webReq.Headers.Add(item.Key, item.Value);
                    }
                }
                using (Stream stream = webReq.GetRequestStream())
                {
                    using (StreamWriter w = new StreamWriter(stream))
                    {
                        w.Write(paramData);
                    }
                }
            }
            else
            {
                webReq.ContentLength = 0;
            }
            // GetResponse throws WebException for error status codes, so only a successful body
            // reaches the reader.
            using (Stream stream = webReq.GetResponse().GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    ret = reader.ReadToEnd();
                }
            }
            return ret;
        }
    }
}
