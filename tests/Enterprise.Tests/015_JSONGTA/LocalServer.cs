using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Enterprise.Tests.JSONGTA
{
    /// <summary>
    /// One-request HTTP server on 127.0.0.1:18015 that records the request and answers with a fixed body.
    /// </summary>
    internal sealed class LocalServer : IDisposable
    {
        public const string Prefix = "http://127.0.0.1:18015/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly Task _task;

        public string Path { get; private set; }
        public string Body { get; private set; }
        public WebHeaderCollection Headers { get; private set; }

        public LocalServer(string reply)
        {
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            _task = Task.Run(() =>
            {
                var context = _listener.GetContext();
                Path = context.Request.Url.AbsolutePath;
                Headers = (WebHeaderCollection)context.Request.Headers;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    Body = reader.ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });
        }

        public void Dispose()
        {
            _task.Wait(5000);
            _listener.Close();
        }
    }
}
