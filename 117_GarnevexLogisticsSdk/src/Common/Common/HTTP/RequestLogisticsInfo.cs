/*
 * Static HTTP helpers that send requests through WebClient or HttpWebRequest and return the
 * response bytes, the response headers or a parsed XmlDocument. The WebClient-based methods turn a
 * RequestHeadData into headers through GetHeaders, which copies only non-blank fields. The
 * HttpWebClient overload that posts a body calls SetSsl first, and SetSsl changes process-wide
 * ServicePointManager settings that every later request shares. HttpXml and Read set their headers
 * directly from head, write the body as UTF-8, load the reply as XML and release every stream in a
 * finally block.
 */
namespace Garnevex.Logistics.Sdk.Common.Common.HTTP {
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Xml;
    using Garnevex.Logistics.Sdk.Model;

    public static class RequestLogisticsInfo {
        /// <summary>
        /// Encodes body as UTF-8 and passes the bytes to the byte-array overload, whose reply bytes
        /// are returned unchanged.
        /// </summary>
        public static Byte[] HttpPost(String url, WebHeaderCollection heads = null, String body = null) {
            return HttpPost(url, heads, Encoding.UTF8.GetBytes(body));
        }

        /// <summary>
        /// post请求
        /// </summary>
        /// <returns></returns>
        public static Byte[] HttpPost(String url, WebHeaderCollection heads = null, byte[] bytes = null) {
            // Uses heads as the whole header set and returns the response body; the WebClient is
            // disposed whether UploadData returns or throws.
            using (WebClient client = new WebClient()) {
                client.Headers = heads;
                return client.UploadData(url, "POST", bytes);
            }
        }

        /// <summary>
        /// Posts the UTF-8 body with headers built from head and returns the response body; head
        /// must be non-null because GetHeaders reads its fields.
        /// </summary>
        public static Byte[] HttpWebClient(String url, RequestHeadData head, String body) {
            SetSsl();
            using (WebClient client = new WebClient()) {
                var headers = GetHeaders(head);
                client.Headers = headers;
                return client.UploadData(url, "POST", Encoding.UTF8.GetBytes(body));
            }
        }

        /// <summary>
        /// Sets process-wide ServicePointManager defaults, but only while no certificate validation
        /// callback is installed; once one is set, these values are left as they are. The settings
        /// allow TLS 1.0 and 1.2, turn on revocation checks, allow 100 connections per host and
        /// send POST bodies without waiting for a 100-Continue reply.
        /// </summary>
        private static void SetSsl() {
            if (ServicePointManager.ServerCertificateValidationCallback == null) {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls12;
                ServicePointManager.CheckCertificateRevocationList = true;
                ServicePointManager.DefaultConnectionLimit = 100;
                ServicePointManager.Expect100Continue = false;
            }
        }

        /// <summary>
        /// Posts like HttpWebClient but without calling SetSsl, ignores the response body and
        /// returns the headers the server sent, which are read from the client after UploadData
        /// completes.
        /// </summary>
        public static WebHeaderCollection HttpWebClients(String url, RequestHeadData head, String body) {
            using (WebClient client = new WebClient()) {
                var headers = GetHeaders(head);
                client.Headers = headers;
                client.UploadData(url, "POST", Encoding.UTF8.GetBytes(body));
                return client.ResponseHeaders;
            }
        }

        /// <summary>
        /// Sends a GET through DownloadData and returns the body; when head is null the client
        /// keeps its default headers, and SetSsl is not called here.
        /// </summary>
        public static byte[] HttpWebClient(String url, RequestHeadData head = null) {
            using (WebClient client = new WebClient()) {
                if (head != null) {
                    var headers = GetHeaders(head);
                    client.Headers = headers;
                }
                return client.DownloadData(url);
            }
        }

        /// <summary>
        /// Posts body and parses the reply as XML; head must be non-null because ContentType,
        /// Accept and AcceptEncoding are read from it directly. An error status makes GetResponse
        /// throw a WebException, and the finally block still runs.
        /// </summary>
        public static XmlDocument HttpXml(String url, RequestHeadData head, String body) {
            XmlDocument result = null;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream requestStream = null;
            StreamWriter streamWriter = null;
            Stream responseStream = null;
            XmlReader xmlReader = null;
            try {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                // These settings belong to the ServicePoint that is shared by requests to the same
                // host, not only to this request.
                request.ServicePoint.Expect100Continue = false;
                request.ServicePoint.UseNagleAlgorithm = false;
                request.ContentType = head.ContentType;
                request.Accept = head.Accept;
                if (!String.IsNullOrWhiteSpace(head.AcceptEncoding))
                    request.Headers.Add(HttpRequestHeader.AcceptEncoding, head.AcceptEncoding);
                // A null or empty body opens no request stream and sends a Content-Length of zero.
                if (!String.IsNullOrEmpty(body)) {
                    // The length is the UTF-8 byte count rather than the character count, which
                    // matches the StreamWriter's default UTF-8 output without a byte-order mark;
                    // for example, "é" counts as 2 bytes.
                    request.ContentLength = Encoding.UTF8.GetByteCount(body);
                    requestStream = request.GetRequestStream();
                    streamWriter = new StreamWriter(requestStream);
                    streamWriter.Write(body);
                    streamWriter.Flush();
                } else
                    request.ContentLength = 0;
                response = (HttpWebResponse)request.GetResponse();
                responseStream = response.GetResponseStream();

                // XmlReader picks the text encoding from the byte-order mark or the XML
                // declaration in the stream, not from the HTTP headers.
                xmlReader = XmlReader.Create(responseStream);
                result = new XmlDocument();
                result.Load(xmlReader);
                return result;
            }
            finally {
                // Runs on success and on failure, releasing the writer and request stream, then
                // the reader, response stream and response, and at the end aborting the request;
                // each null check covers a failure that happened before that object existed.
                if (streamWriter != null)
                    streamWriter.Close();
                if (streamWriter != null)
                    streamWriter.Dispose();
                if (requestStream != null)
                    requestStream.Close();
                if (requestStream != null)
                    requestStream.Dispose();
                if (xmlReader != null)
                    xmlReader.Close();
                if (responseStream != null)
                    responseStream.Close();
                if (responseStream != null)
                    responseStream.Dispose();
                if (response != null)
                    response.Close();
                request?.Abort();
            }
        }

        /// <summary>
        /// Follows the same steps as HttpXml: it posts body with headers taken from head, which
        /// must be non-null, and returns the reply parsed as an XmlDocument.
        /// </summary>
        public static XmlDocument Read(String url, RequestHeadData head, String body) {
            XmlDocument result = null;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream requestStream = null;
            StreamWriter streamWriter = null;
            Stream responseStream = null;
            XmlReader xmlReader = null;
            try {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ServicePoint.Expect100Continue = false;
                request.ServicePoint.UseNagleAlgorithm = false;
                request.ContentType = head.ContentType;
                request.Accept = head.Accept;
                if (!String.IsNullOrWhiteSpace(head.AcceptEncoding))
                    request.Headers.Add(HttpRequestHeader.AcceptEncoding, head.AcceptEncoding);
                if (!String.IsNullOrEmpty(body)) {
                    request.ContentLength = Encoding.UTF8.GetByteCount(body);
                    requestStream = request.GetRequestStream();
                    streamWriter = new StreamWriter(requestStream);
                    streamWriter.Write(body);
                    streamWriter.Flush();
                } else
                    request.ContentLength = 0;
                response = (HttpWebResponse)request.GetResponse();
                responseStream = response.GetResponseStream();

                xmlReader = XmlReader.Create(responseStream);
                result = new XmlDocument();
                result.Load(xmlReader);
                return result;
            }
            finally {
                if (streamWriter != null)
                    streamWriter.Close();
                if (streamWriter != null)
                    streamWriter.Dispose();
                if (requestStream != null)
                    requestStream.Close();
                if (requestStream != null)
                    requestStream.Dispose();
                if (xmlReader != null)
                    xmlReader.Close();
                if (responseStream != null)
                    responseStream.Close();
                if (responseStream != null)
                    responseStream.Dispose();
                if (response != null)
                    response.Close();
                request?.Abort();
            }
        }

        /// <summary>
        /// Copies each non-blank field of head into a new collection, so null, empty or
        /// whitespace-only values add no header; several fields go under custom names such as
        /// SOAPAction, version, authenticate and token.
        /// </summary>
        static WebHeaderCollection GetHeaders(RequestHeadData head) {
            WebHeaderCollection headers = new WebHeaderCollection();
            if (!String.IsNullOrWhiteSpace(head.ContentType))
                headers[HttpRequestHeader.ContentType] = head.ContentType;
            if (!String.IsNullOrWhiteSpace(head.AcceptEncoding))
                headers[HttpRequestHeader.AcceptEncoding] = head.AcceptEncoding;
            if (!String.IsNullOrWhiteSpace(head.SoapAction))
                headers["SOAPAction"] = head.SoapAction;
            if (!String.IsNullOrWhiteSpace(head.UserAgent))
                headers[HttpRequestHeader.UserAgent] = head.UserAgent;
            if (!String.IsNullOrWhiteSpace(head.Version))
                headers["version"] = head.Version;
            if (!String.IsNullOrWhiteSpace(head.AuthenTicate))
                headers["authenticate"] = head.AuthenTicate;
            if (!String.IsNullOrWhiteSpace(head.ToKen))
                headers["token"] = head.ToKen;
            if (!String.IsNullOrWhiteSpace(head.Accept))
                headers[HttpRequestHeader.Accept] = head.Accept;
            if (!String.IsNullOrWhiteSpace(head.Origin))
                headers["Origin"] = head.Origin;
            if (!String.IsNullOrWhiteSpace(head.Referer))
                headers[HttpRequestHeader.Referer] = head.Referer;
            if (!String.IsNullOrWhiteSpace(head.AcceptLanguage))
                headers[HttpRequestHeader.AcceptLanguage] = head.AcceptLanguage;
            if (!String.IsNullOrWhiteSpace(head.AuThoriZation))
                headers[HttpRequestHeader.Authorization] = head.AuThoriZation;
            // Written after AuThoriZation under the same Authorization key, so it replaces it:
            // AuThoriZation "abc" with BearerAuthorization "xyz" sends "Bearer xyz".
            if (!String.IsNullOrWhiteSpace(head.BearerAuthorization))
                headers[HttpRequestHeader.Authorization] = "Bearer " + head.BearerAuthorization;
            if (!String.IsNullOrWhiteSpace(head.Host))
                headers["Host"] = head.Host;
            return headers;
        }
    }
}
