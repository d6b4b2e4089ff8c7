/*
 * Server-side record of a client seen online: its identity plus the endpoint it last sent from and
 * the time of that message, which the cleanup sweep uses to expire it.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace JSON.Libraries.Socket.Core.Common
{
    public class OnlineClientInfo : ClientIndentity
    {
        public OnlineClientInfo(EndPoint endPoint, string computerIdentity, int version, int userId, string userName) : base(computerIdentity, version, userId, userName)
        {
            EndPoint = endPoint;
            LastMessageTime = DateTime.Now;
        }

        public EndPoint EndPoint { get; set; }

        public DateTime LastMessageTime { get; set; }
    }
}
