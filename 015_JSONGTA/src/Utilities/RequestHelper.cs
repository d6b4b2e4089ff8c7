using System.IO;
using System.Net;
using System.Text;
using JSON.GTA.Exceptions;

namespace JSON.GTA.Utilities
{
    public static class RequestHelper
    {
        /// <summary>
        /// The whole body of the response as UTF-8 text.
        /// </summary>
        public static string GetResponseString(this WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Lets the process's web requests use TLS 1.0 to 1.2, whatever the framework's default.
        /// </summary>
        public static void CreateSecurityProtocol()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Posts the JSON in the stream and returns the reply's text. A refused reply that carries a
        /// body (the server's Message/ErrorCode) is returned like any other; a 401 raises
        /// UnauthorizedException, so the caller may refresh its token and try once more.
        /// </summary>
        public static string CreatePostHttpResponse(string url, Stream stream)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.ContentLength = stream.Length;
            using (var body = request.GetRequestStream())
                stream.CopyTo(body);
            try
            {
                using (var response = request.GetResponse())
                    return response.GetResponseString();
            }
            catch (WebException ex)
            {
                var response = ex.Response as HttpWebResponse;
                if (response == null)
                    throw;
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    throw new UnauthorizedException(ex);
                using (response)
                    return response.GetResponseString();
            }
        }
    }
}
