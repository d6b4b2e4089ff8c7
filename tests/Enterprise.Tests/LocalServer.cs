using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Enterprise.Tests
{
    /// <summary>A one-request HTTP server on 127.0.0.1 that records the request and sends a fixed answer.</summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Task task;

        public string Method { get; private set; }
        public string Path { get; private set; }
        public string Body { get; private set; }
        public NameValueCollection Headers { get; private set; }
        public NameValueCollection Form => HttpUtility.ParseQueryString(Body ?? "");

        public LocalServer(int port, string answer, int status = 200) : this(port, status, answer)
        {
        }

        /// <summary>Answers one request per answer, in turn; the properties hold the last request.</summary>
        public LocalServer(int port, int status, params string[] answers)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            task = Task.Run(() =>
            {
                foreach (var answer in answers)
                {
                    var context = listener.GetContext();
                    Method = context.Request.HttpMethod;
                    Path = context.Request.Url.PathAndQuery;
                    Headers = context.Request.Headers;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        Body = reader.ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        /// <summary>Waits for the request to have been recorded.</summary>
        public LocalServer Received()
        {
            task.Wait(TimeSpan.FromSeconds(10));
            return this;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
