// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: the HTTP post of a call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace Lazop.Api.Util
{
    public static class WebUtils
    {
        /// <summary>
        /// Posts the text parameters as a url-encoded form, or, when there are files, everything
        /// as multipart/form-data. Returns the answer's text, also for an HTTP error status.
        /// </summary>
        public static string DoPost(string url, IDictionary<string, string> textParams, IDictionary<string, FileItem> fileParams)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            byte[] body;
            if (fileParams == null || fileParams.Count == 0)
            {
                request.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
                body = Encoding.UTF8.GetBytes(BuildQuery(textParams));
            }
            else
            {
                var boundary = "-------------" + DateTime.Now.Ticks.ToString("x");
                request.ContentType = "multipart/form-data;charset=utf-8;boundary=" + boundary;
                using (var ms = new MemoryStream())
                {
                    foreach (var p in textParams.Where(p => p.Value != null))
                    {
                        Write(ms, $"--{boundary}\r\nContent-Disposition: form-data; name=\"{p.Key}\"\r\n\r\n{p.Value}\r\n");
                    }
                    foreach (var f in fileParams)
                    {
                        Write(ms, $"--{boundary}\r\nContent-Disposition: form-data; name=\"{f.Key}\"; filename=\"{f.Value.GetFileName()}\"\r\nContent-Type: {f.Value.GetMimeType()}\r\n\r\n");
                        f.Value.Write(ms);
                        Write(ms, "\r\n");
                    }
                    Write(ms, $"--{boundary}--\r\n");
                    body = ms.ToArray();
                }
            }
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            try
            {
                return ReadText(request.GetResponse());
            }
            catch (WebException ex) when (ex.Response != null)
            {
                return ReadText(ex.Response);
            }
        }

        /// <summary>
        /// key=value pairs joined by &amp;, values url-encoded as UTF-8; null values are left out.
        /// </summary>
        public static string BuildQuery(IDictionary<string, string> parameters)
        {
            // Only null values are dropped here, whereas the SDK's BuildQuery also leaves out
            // pairs whose name or value is empty.
            return string.Join("&", parameters.Where(p => p.Value != null).Select(p => p.Key + "=" + HttpUtility.UrlEncode(p.Value, Encoding.UTF8)));
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string ReadText(WebResponse response)
        {
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
