/*
 * Runs a local Fleck WebSocket server on a free loopback port at path /Plugin. Each open
 * connection is tracked with the ShopType that was current when it opened. The latest incoming
 * message is kept in Result, and JSON can be broadcast to every tracked connection. InitWebSocket
 * must run first, because server and allSockets stay null until it does. ShopType should be set
 * before clients connect.
 */
using Fleck;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Utilities
{
    public class CaptureWebSocket
    {
        /// <summary>
        ///     WebSocket服务器
        /// </summary>
        public static WebSocketServer server;

        /// <summary>
        ///     所有连接
        /// </summary>
        public static List<AllSockets> allSockets;
        public static string Result
        {
            get;
            set;
        }
        public static int Port { get; private set; }
        /// <summary>
        ///  初始化端口
        /// </summary>
        public static void InitWebSocket()
        {
            var r = new Random();
            var port = 2333;
            // The scan starts at 2333, and each time PortInUse reports a listener it draws a
            // random port from 1 to 65533. Any exception is swallowed, and the last chosen port is
            // used.
            try
            {
                while (true)
                {
                    if (!PortInUse(port))
                    {
                        break;
                    }
                    port = r.Next(1, 65534);
                }
            }
            catch
            {
            }
            Port = port;
            allSockets = new List<AllSockets>();
            server = new WebSocketServer($"ws://127.0.0.1:{port}/Plugin");

            server.Start(socket =>
            {
                socket.OnOpen = () =>
                {
                    // ShopType is read when the connection opens, so changing it later does not
                    // retag connections that already exist.
                    allSockets.Add(new AllSockets(ShopType, socket));
                };
                socket.OnClose = () =>
                {
                    // Entries are removed by matching the connection reference.
                    allSockets.RemoveAll(o => o.WebSocketConnection == socket);
                };
                socket.OnMessage = (message) =>
                {
                    // Only the newest message is kept, and each message overwrites the previous
                    // one.
                    Result = message;
                };
            });
        }
        public static API.Contract.ShopType ShopType { get; set; }
        /// <summary>
        /// 是否已连接
        /// </summary>
        public static bool IsConnect()
        {
            try
            {
                // Returns true when some connection was opened under the current ShopType, and
                // false when the list is null. Any exception is reported as connected.
                return allSockets?.FirstOrDefault(o => o?.ShopType == ShopType) != null ? true : false;
            }
            catch { return true; }
        }
        // 判断端口是否正在被使用
        public static bool PortInUse(int port)
        {
            bool inUse = false;
            System.Net.NetworkInformation.IPGlobalProperties ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            // Only active TCP listeners are compared, not established connections or UDP.
            System.Net.IPEndPoint[] ipsTCP = ipGlobalProperties.GetActiveTcpListeners();
            foreach (System.Net.IPEndPoint ep in ipsTCP)
            {
                if (ep.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }
        /// <summary>
        /// 工具关闭后释放端口
        /// </summary>
        public static void DisposeWebSocket()
        {
            server.Dispose();
        }
        /// <summary>
        ///     向浏览器发送数据
        /// </summary>
        /// <param name="json"></param>
        public static void WebSocketRequest(string json)
        {
            // 向所有存活的链接发送数据
            foreach (var item in allSockets.ToList())
            {
                // The loop walks a ToList copy, so an OnClose removal during sending does not
                // disturb the enumeration.
                item.WebSocketConnection.Send(json);
            }
        }
    }

    #region socket 连接对象
    public class AllSockets
    {
        public AllSockets(API.Contract.ShopType shopType, IWebSocketConnection webSocketConnection)
        {
            ShopType = shopType;
            WebSocketConnection = webSocketConnection;
        }

        public API.Contract.ShopType ShopType { get; set; }

        public Fleck.IWebSocketConnection WebSocketConnection { get; set; }
    }
    #endregion
}
