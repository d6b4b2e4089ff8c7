/*
 * Checks the socket library's message framing and disposal over loopback UDP. SendMessage must
 * send a message as one JSON datagram carrying a Base64 MD5 signature. Disposing a SocketBase
 * wrapper must close the socket it wraps, even one that was never connected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using JSON.Libraries.Socket.Core;
using JSON.Libraries.Socket.Core.Common;
using JSON.Libraries.Socket.Core.Message;
using Newtonsoft.Json;
using Xunit;

namespace Enterprise.Tests.Socket
{
    public class MessageFramingTests
    {
        [Fact]
        public void SendMessage_SignsAndFramesTheMessageAsJson()
        {
            using (var receiver = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            using (var sender = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Port 0 lets the system pick a free port; the sender then reads it from
                // LocalEndPoint.
                receiver.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                // A five-second timeout makes a lost datagram fail the test instead of hanging it.
                receiver.ReceiveTimeout = 5000;
                // The expected signature uses "user", 7 and "pc" from this identity; the 1 does
                // not enter it.
                var identity = new ClientIndentity("pc", 1, 7, "user");
                var message = new SocketMessageInfo(identity, default(MessageType), "title", "hello", DateTime.Now);

                sender.SendMessage(receiver.LocalEndPoint, message);

                var buffer = new byte[8192];
                // The whole message must arrive as a single datagram that fits the 8 KB buffer.
                int length = receiver.Receive(buffer);
                var received = JsonConvert.DeserializeObject<SocketMessageInfo>(Encoding.UTF8.GetString(buffer, 0, length));
                Assert.Equal("hello", received.Content);
                // md5 of "user*userId*computer*key*content", in Base64
                var expected = Convert.ToBase64String(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("user*7*pc*YOUR_SIGN_KEY*hello")));
                Assert.Equal(expected, received.Sign);
            }
        }

        /// <summary>
        /// A subclass with only a constructor, which is enough to wrap an existing socket in
        /// SocketBase.
        /// </summary>
        private class PlainSocket : SocketBase
        {
            public PlainSocket(System.Net.Sockets.Socket socket) : base(socket) { }
        }

        [Fact]
        public void Dispose_ClosesAnUnconnectedUdpSocket()
        {
            var socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));

            new PlainSocket(socket).Dispose();

            // Reading Available on a closed socket throws ObjectDisposedException, which shows
            // that Dispose closed the wrapped socket.
            Assert.Throws<ObjectDisposedException>(() => socket.Available);
        }
    }
}
