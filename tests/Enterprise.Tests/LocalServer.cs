using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;

namespace Enterprise.Tests
{
    /// <summary>
    /// A one-port HTTP server on 127.0.0.1 for SDK tests: records every request and answers it
    /// with what the test's function returns (status, body).
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        public sealed class Request
        {
            public string Method, Path, RawUrl, Body;
            public NameValueCollection Query, Headers;
            public NameValueCollection Form => HttpUtility.ParseQueryString(Body);
            public string QueryString => RawUrl.Contains("?") ? RawUrl.Substring(RawUrl.IndexOf('?') + 1) : "";
        }

        /// <summary>An answer with its status, body and any headers.</summary>
        public sealed class Reply
        {
            public int Status = 200;
            public string Body = "{}";
            public string ContentType;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
        }

        public static Reply Json(string body, int status = 200) => new Reply { Body = body, Status = status, ContentType = "application/json" };

        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Request> _requests = new List<Request>();

        /// <summary>The requests so far, as a copy, so that one arriving late can't change a list that a test reads.</summary>
        public List<Request> Requests { get { lock (_requests) return new List<Request>(_requests); } }

        public LocalServer(int port, Func<Request, (int status, string body)> answer, System.Text.Encoding encoding = null)
            : this(port, request => { var (status, body) = answer(request); return new Reply { Status = status, Body = body }; }, encoding)
        {
        }

        public LocalServer(int port, Func<Request, Reply> answer, System.Text.Encoding encoding = null)
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); } catch (Exception) { return; }
                    var req = context.Request;
                    var recorded = new Request
                    {
                        Method = req.HttpMethod,
                        Path = req.Url.AbsolutePath,
                        RawUrl = req.RawUrl,
                        Query = HttpUtility.ParseQueryString(req.Url.Query),
                        Headers = req.Headers,
                        Body = new StreamReader(req.InputStream).ReadToEnd()
                    };
                    lock (_requests) _requests.Add(recorded);
                    Reply reply;
                    try { reply = answer(recorded); } catch (Exception e) { reply = new Reply { Status = 500, Body = e.Message }; }
                    var bytes = (encoding ?? System.Text.Encoding.UTF8).GetBytes(reply.Body);
                    foreach (var header in reply.Headers) context.Response.Headers[header.Key] = header.Value;
                    context.Response.StatusCode = reply.Status;
                    context.Response.KeepAlive = false;
                    context.Response.ContentType = (reply.ContentType ?? "text/html") + "; charset=" + (encoding ?? System.Text.Encoding.UTF8).WebName;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public LocalServer(int port, string answer) : this(port, request => (200, answer))
        {
        }

        /// <summary>Answers the requests in turn with the given answers, the last one repeated.</summary>
        public static LocalServer InTurn(int port, params string[] answers)
        {
            int next = 0;
            return new LocalServer(port, request => (200, answers[Math.Min(next++, answers.Length - 1)]));
        }

        /// <summary>Waits for the count-th request (the first by default) and returns it.</summary>
        public Request Received(int count = 1)
        {
            for (int i = 0; i < 200 && Requests.Count < count; i++)
                Thread.Sleep(50);
            return Requests[count - 1];
        }

        /// <summary>Waits, up to 20 s, until count requests have come to a path that ends with the given one.</summary>
        public void WaitFor(string path, int count = 1)
        {
            for (int i = 0; i < 400 && Requests.Count(r => r.Path.EndsWith(path)) < count; i++)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
