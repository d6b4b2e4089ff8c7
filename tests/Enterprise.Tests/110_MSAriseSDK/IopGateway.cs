using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

namespace Enterprise.Tests.Iop
{
    /// <summary>
    /// A gateway on 127.0.0.1 for the IOP-based SDK tests: answers each call with the next reply
    /// and keeps what it received.
    /// </summary>
    internal sealed class IopGateway : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Each request takes the next reply in order, so a test queues one reply for every call it
        /// expects.
        /// </summary>
        private readonly Queue<string> _replies;
        public readonly List<IopCall> Calls = new List<IopCall>();

        public IopGateway(int port, params string[] replies)
        {
            _replies = new Queue<string>(replies);
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            // A background thread, so a loop still waiting in GetContext does not keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // Closing the listener in Dispose makes GetContext throw, and that is how the loop
                // exits.
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                var request = context.Request;
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                // Query-string parameters come first, and form or multipart fields are added to
                // the same collection. A name present in both then reads back as both values
                // joined by a comma.
                var parameters = new NameValueCollection(request.QueryString);
                if ((request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
                    parameters.Add(HttpUtility.ParseQueryString(body));
                // Multipart fields are found by text: a part whose headers end right after
                // name="..." yields its value up to the next CRLF and boundary. Parts with a
                // filename or Content-Type header, or a value spanning lines, do not match.
                foreach (Match field in Regex.Matches(body, "name=\"([^\"]+)\"\r\n\r\n(.*?)\r\n--"))
                    parameters.Add(field.Groups[1].Value, field.Groups[2].Value);
                // The call is recorded before the reply is written, so it is already in Calls when
                // the client gets its answer.
                Calls.Add(new IopCall { Method = request.HttpMethod, Path = request.Url.AbsolutePath, Parameters = parameters, Body = body });

                // Reply text is sent as UTF-8 JSON whatever it contains, so tests can also hand
                // back non-JSON text.
                byte[] reply = Encoding.UTF8.GetBytes(_replies.Dequeue());
                context.Response.ContentType = "application/json;charset=utf-8";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    internal sealed class IopCall
    {
        public string Method;
        public string Path;
        public NameValueCollection Parameters;
        public string Body;

        /// <summary>A method-style call of the SDK's app key, with the token, the simplified reply and a valid signature.</summary>
        public void AssertSigned(string method, string apiName, string token)
        {
            Assert.Equal(method, Method);
            // Every method-style call goes to the /sync path, whatever the API name.
            Assert.Equal("/sync", Path);
            Assert.Equal(apiName, Parameters["method"]);
            Assert.Equal(token, Parameters["session"]);
            Assert.Equal("YOUR_APP_KEY", Parameters["app_key"]);
            Assert.Equal("sha256", Parameters["sign_method"]);
            Assert.Equal("true", Parameters["simplify"]);
            Assert.Equal(ExpectedSign(), Parameters["sign"]);
        }

        /// <summary>HMAC-SHA256 of the app secret over every signed key and value, keys in ordinal order.</summary>
        public string ExpectedSign(string appSecret = "YOUR_APP_SECRET")
        {
            // Every received key except sign counts, whether it came from the query, the form or a
            // text multipart field. For example, app_key and method sort as app_key then method
            // and give "app_key" + its value + "method" + its value.
            var text = string.Concat(Parameters.AllKeys.Where(k => k != "sign").OrderBy(k => k, StringComparer.Ordinal).Select(k => k + Parameters[k]));
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(appSecret)))
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }
    }
}
