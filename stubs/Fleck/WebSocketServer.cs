// Stands in for the Fleck WebSocket server (not served here), with only the members the program
// calls: a server on ws://host:port/path built on HttpListener and System.Net.WebSockets; each
// connection reports open, text messages and close, and can send text.
using System;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Fleck
{
    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }

        Action OnClose { get; set; }

        Action<string> OnMessage { get; set; }

        Task Send(string message);
    }

    public class WebSocketServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public WebSocketServer(string location)
        {
            var uri = new Uri(location);
            _listener.Prefixes.Add("http://" + uri.Host + ":" + uri.Port + uri.AbsolutePath.TrimEnd('/') + "/");
        }

        public void Start(Action<IWebSocketConnection> config)
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    if (!context.Request.IsWebSocketRequest)
                    {
                        context.Response.StatusCode = 400;
                        context.Response.Close();
                        continue;
                    }
                    var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                    var connection = new Connection(socket);
                    config(connection);
                    var _ = connection.Run();
                }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private class Connection : IWebSocketConnection
        {
            private readonly WebSocket _socket;

            public Connection(WebSocket socket)
            {
                _socket = socket;
            }

            public Action OnOpen { get; set; } = () => { };

            public Action OnClose { get; set; } = () => { };

            public Action<string> OnMessage { get; set; } = m => { };

            public Task Send(string message)
            {
                var bytes = Encoding.UTF8.GetBytes(message);
                return _socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
            }

            public async Task Run()
            {
                OnOpen();
                var buffer = new byte[8192];
                var text = new StringBuilder();
                try
                {
                    while (_socket.State == WebSocketState.Open)
                    {
                        var result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (result.MessageType == WebSocketMessageType.Close)
                            break;
                        // Binary frames are decoded as UTF-8 text and passed to OnMessage here,
                        // whereas Fleck hands binary messages to a separate OnBinary handler that
                        // this stub lacks.
                        text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                        if (result.EndOfMessage)
                        {
                            OnMessage(text.ToString());
                            text.Clear();
                        }
                    }
                }
                catch (WebSocketException)
                {
                }
                OnClose();
            }
        }
    }
}
