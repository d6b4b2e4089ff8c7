/*
 * Public handle returned by the factory: send a message, or dispose.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace JSON.Libraries.Socket.Core
{
    public interface ISocketInfo : IDisposable
    {
        void SendMessage(EndPoint endPoint, SocketMessageInfo message);
    }
}
