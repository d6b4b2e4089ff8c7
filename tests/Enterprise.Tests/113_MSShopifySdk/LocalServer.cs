using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Enterprise.Tests.Sdk
{
    /// <summary>One request as the listener saw it.</summary>
    public class SeenRequest
    {
        public string Method;
        public string Path;
        public string Query;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Body;
    }

    /// <summary>HttpListener on 127.0.0.1 that answers each request with the reply the test gives.</summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<SeenRequest, Reply> _answer;
        public readonly ConcurrentQueue<SeenRequest> Seen = new ConcurrentQueue<SeenRequest>();

        public class Reply
        {
            public int Status = 200;
            public string Body = "{}";
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
        }

        public LocalServer(int port, Func<SeenRequest, Reply> answer)
        {
            _answer = answer;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public static Reply Json(string body, int status = 200) => new Reply { Body = body, Status = status };

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                var seen = new SeenRequest
                {
                    Method = ctx.Request.HttpMethod,
                    Path = ctx.Request.Url.AbsolutePath,
                    Query = ctx.Request.Url.Query.TrimStart('?'),
                };
                foreach (string key in ctx.Request.Headers.AllKeys) seen.Headers[key] = ctx.Request.Headers[key];
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) seen.Body = reader.ReadToEnd();
                Seen.Enqueue(seen);
                Reply reply;
                try { reply = _answer(seen); } catch (Exception e) { reply = Json(e.Message, 500); }
                foreach (var h in reply.Headers) ctx.Response.Headers[h.Key] = h.Value;
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(reply.Body);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public SeenRequest[] Requests => Seen.ToArray();

        public void Dispose() => _listener.Close();
    }
}
