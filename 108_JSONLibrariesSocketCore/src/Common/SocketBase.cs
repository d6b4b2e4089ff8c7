/*
 * Common base for client and server. It owns the UDP socket and the IsRunning flag that the
 * derived background loops poll, and only a server may send through it.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace JSON.Libraries.Socket.Core.Common
{
    public abstract class SocketBase : ISocketInfo, IDisposable
    {
        public SocketBase(System.Net.Sockets.Socket socket)
        {
            SocketInfo = socket;
            IsRunning = true;
        }

        public System.Net.Sockets.Socket SocketInfo { get; private set; }
        protected bool IsRunning;
        protected bool IsServer;

        public void SendMessage(EndPoint endPoint, SocketMessageInfo message)
        {
            if (IsServer)
            {
                MessageHelper.SendMessage(SocketInfo, endPoint, message);
            }
            else
            {
                // Clients do not use this path; they call MessageHelper directly.
                throw new Exception("客户端不支持消息发送");
            }
        }

        public void Dispose()
        {
            // The flag is cleared before the socket closes so the loops exit: a blocked
            // ReceiveFrom fails once the socket closes, and the loop then sees the flag is false.
            IsRunning = false;
            try
            {
                SocketInfo.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            SocketInfo.Close();
        }
    }
}
