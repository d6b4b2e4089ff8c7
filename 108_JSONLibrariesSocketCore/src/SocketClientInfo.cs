/*
 * UDP client that reports to a server and handles the messages it gets back. The constructor
 * validates its arguments, then starts two background threads on one socket. One thread sends a
 * HealthCheck every _heartInterval minutes. The other receives messages and checks their
 * signatures. Config messages reset the interval; any other message goes to the handler and is
 * answered with a Confirm.
 */
using JSON.Libraries.Socket.Core.Common;
using JSON.Libraries.Socket.Core.Message;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace JSON.Libraries.Socket.Core
{
    /// <summary>
    /// UDP客户端
    /// </summary>
    public class SocketClientInfo : SocketBase, IDisposable
    {
        /// <summary>
        /// This one identity signs outgoing messages and also verifies incoming ones.
        /// </summary>
        private ClientIndentity _clientIndentity;
        private EndPoint _serverEndPoint;
        private Action<SocketMessageInfo> _receiveHandle;

        /// <summary>
        /// Heartbeat period in minutes; the receive thread writes it and the heartbeat thread reads
        /// it.
        /// </summary>
        private int _heartInterval;

        public SocketClientInfo(ClientIndentity clientIndentity, EndPoint serverEndPoint, System.Net.Sockets.Socket socket, Action<SocketMessageInfo> receiveHandle) : base(socket)
        {
            if (clientIndentity == null)
            {
                throw new ArgumentNullException("client");
            }

            if (clientIndentity.UserId <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (clientIndentity.Version <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (string.IsNullOrEmpty(clientIndentity.UserName))
            {
                throw new ArgumentNullException("UserName");
            }

            if (string.IsNullOrEmpty(clientIndentity.ComputerIdentity))
            {
                throw new ArgumentNullException("ComputerIdentity");
            }

            if (serverEndPoint == null)
            {
                throw new ArgumentNullException("serverEndPoint");
            }

            if (socket == null)
            {
                throw new ArgumentNullException("socket");
            }

            if (receiveHandle == null)
            {
                throw new ArgumentNullException("receiveHandle");
            }

            _clientIndentity = clientIndentity;
            _serverEndPoint = serverEndPoint;
            _receiveHandle = receiveHandle;
            _heartInterval = 5;
            new System.Threading.Thread(new System.Threading.ThreadStart(Heart)) { IsBackground = true }.Start();

            new System.Threading.Thread(new System.Threading.ThreadStart(ReviceMsg)) { IsBackground = true }.Start();
        }

        private void ReviceMsg()
        {
            // 65536 bytes covers the largest possible UDP datagram, so no message is truncated.
            byte[] buffer = new byte[65536];
            while (IsRunning)
            {
                EndPoint clientPoint = new IPEndPoint(IPAddress.Any, 0);

                try
                {
                    int length = SocketInfo.ReceiveFrom(buffer, ref clientPoint);

                    var message = Encoding.UTF8.GetString(buffer, 0, length);

                    SocketMessageInfo msgInfo = JsonConvert.DeserializeObject<SocketMessageInfo>(message);

                    // The expected signature comes from this client's own identity, not the one in
                    // the message, so only messages signed for this client pass. A null or
                    // malformed message throws here and is skipped by the catch.
                    var sign = _clientIndentity.GetSign(msgInfo.Content);
                    if (sign == msgInfo.Sign)
                    {
                        if (msgInfo.MessageType == MessageType.Config)
                        {
                            int interval;
                            // The content is the new interval in minutes, e.g. "2" makes the
                            // heartbeat sleep 1000*60*2 = 120000 ms. It takes effect after the
                            // current sleep ends, and no Confirm is sent for it.
                            if (int.TryParse(msgInfo.Content, out interval))
                            {
                                _heartInterval = interval;
                            }
                        }
                        else
                        {
                            _receiveHandle?.Invoke(msgInfo);
                            var confirmmessage = new SocketMessageInfo(_clientIndentity, MessageType.Confirm, "消息确认", "消息确认", DateTime.Now);
                            // Reusing the received MessageId lets the server match this Confirm to
                            // the message it sent.
                            confirmmessage.MessageId = msgInfo.MessageId;
                            // MessageHelper is called directly because SocketBase.SendMessage
                            // throws for clients.
                            MessageHelper.SendMessage(SocketInfo, _serverEndPoint, confirmmessage);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void Heart()
        {
            while (IsRunning)
            {
                try
                {
                    // A HealthCheck goes out first and the thread then sleeps; the default of 5
                    // minutes gives 300000 ms.
                    MessageHelper.SendMessage(SocketInfo, _serverEndPoint, new SocketMessageInfo(_clientIndentity, MessageType.HealthCheck, "健康检测", "健康检测", DateTime.Now));
                    System.Threading.Thread.Sleep(1000 * 60 * _heartInterval);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
