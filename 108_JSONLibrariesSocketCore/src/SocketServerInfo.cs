/*
 * UDP server that receives signed messages, hands each valid one to a callback and tracks which
 * clients are online. A receive thread checks each signature against the identity the message
 * carries, calls the handler, and then refreshes the online list on HealthCheck. A cleanup thread
 * drops clients silent longer than CacheTime. Both threads share OnlineClients under one lock.
 */
using JSON.Libraries.Socket.Core.Common;
using JSON.Libraries.Socket.Core.Message;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace JSON.Libraries.Socket.Core
{
    public class SocketServerInfo : SocketBase
    {
        private ServerCacheConfig _serverCacheConfig;

        /// <summary>
        /// Static like OnlineClients, so all server instances share one list and one lock.
        /// </summary>
        private static readonly object _clientsLock = new object();

        public static List<OnlineClientInfo> OnlineClients { get; private set; }

        private Action<EndPoint, SocketMessageInfo> ReceiveMessageEvent;

        public SocketServerInfo(System.Net.Sockets.Socket socket, ServerCacheConfig serverCacheConfig, Action<EndPoint, SocketMessageInfo> receiveHandle) : base(socket)
        {
            // Each new server replaces the shared list, dropping clients tracked by an earlier
            // instance.
            OnlineClients = new List<OnlineClientInfo>();
            ReceiveMessageEvent = receiveHandle;
            IsServer = true;
            _serverCacheConfig = serverCacheConfig;
            new System.Threading.Thread(new System.Threading.ThreadStart(CleanClient)) { IsBackground = true }.Start();

            if (receiveHandle != null)
            {
                new System.Threading.Thread(new System.Threading.ThreadStart(ReviceMsg)) { IsBackground = true }.Start();
            }
        }

        private void CleanClient()
        {
            // The thread sleeps before each sweep, so nothing is removed during the first
            // CleanInterval minutes.
            while (IsRunning)
            {
                System.Threading.Thread.Sleep(1000 * 60 * _serverCacheConfig.CleanInterval);

                lock (_clientsLock)
                {
                    // Keeps clients heard from within CacheTime minutes. With the defaults 10 and
                    // 30, a client last heard at minute 0 goes at the first sweep after minute 30,
                    // between minutes 30 and 40. A new list is assigned, so references taken
                    // earlier still see the old one.
                    OnlineClients = OnlineClients.Where(x => x.LastMessageTime.AddMinutes(_serverCacheConfig.CacheTime) >= DateTime.Now).ToList();
                }
            }
        }

        private void CacheOnlineClient(EndPoint endPoint, SocketMessageInfo clientMsg)
        {
            // Only HealthCheck messages add or refresh entries.
            if (clientMsg.MessageType != MessageType.HealthCheck)
            {
                return;
            }
            lock (_clientsLock)
            {
                // Clients are keyed by user id plus machine identity. A match gets a new time and
                // endpoint, but its name and version stay as first recorded.
                var onlineClient = OnlineClients.FirstOrDefault(x => x.UserId == clientMsg.ClientIndentity.UserId && x.ComputerIdentity == clientMsg.ClientIndentity.ComputerIdentity);
                if (onlineClient != null)
                {
                    onlineClient.LastMessageTime = DateTime.Now;
                    onlineClient.EndPoint = endPoint;
                }
                else
                {
                    OnlineClients.Add(new OnlineClientInfo(endPoint, clientMsg.ClientIndentity.ComputerIdentity, clientMsg.ClientIndentity.Version, clientMsg.ClientIndentity.UserId, clientMsg.ClientIndentity.UserName));
                }
            }
        }

        private void ReviceMsg()
        {
            byte[] buffer = new byte[65536];
            while (IsRunning)
            {
                EndPoint clientPoint = new IPEndPoint(IPAddress.Any, 0);

                try
                {
                    int length = SocketInfo.ReceiveFrom(buffer, ref clientPoint);

                    var message = Encoding.UTF8.GetString(buffer, 0, length);

                    SocketMessageInfo msgInfo = JsonConvert.DeserializeObject<SocketMessageInfo>(message);
                    // Skips datagrams whose JSON is null or lacks a sender identity.
                    if (msgInfo?.ClientIndentity == null)
                    {
                        continue;
                    }

                    // Only socket and JSON errors are caught below; any other exception, including
                    // one from the handler, leaves this loop.
                    var sign = msgInfo.ClientIndentity.GetSign(msgInfo.Content);
                    if (sign == msgInfo.Sign)
                    {
                        ReceiveMessageEvent?.Invoke(clientPoint, msgInfo);
                        CacheOnlineClient(clientPoint, msgInfo);
                    }
                }
                catch (SocketException)
                {
                }
                catch (JsonException)
                {
                }
            }
        }
    }
}
