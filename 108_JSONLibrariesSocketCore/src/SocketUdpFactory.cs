/*
 * Builds UDP client and server objects, each on a newly bound IPv4 datagram socket. The bind
 * address comes from the HostName and Port app settings, or else the machine's outward-facing
 * address. If the port is already in use, binding moves on to the next port.
 */
using JSON.Libraries.Socket.Core.Common;
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;

namespace JSON.Libraries.Socket.Core
{
    public class SocketUdpFactory
    {
        /// <summary>
        /// 服务端工厂
        /// </summary>
        /// <param name="receiveHandle"></param>
        /// <param name="userCache"></param>
        /// <returns></returns>
        public static ISocketInfo CreateServer(ServerCacheConfig serverCacheConfig, Action<EndPoint, SocketMessageInfo> receiveHandle, bool userCache = true)
        {
            if (receiveHandle == null)
            {
                throw new ArgumentNullException("receiveHandle");
            }

            if (serverCacheConfig == null)
            {
                throw new ArgumentNullException("serverCacheConfig");
            }

            return new SocketServerInfo(CreateSocket(), serverCacheConfig, receiveHandle);
        }

        /// <summary>
        ///  创建客户端工厂
        /// </summary>
        /// <param name="serverEndPoint"></param>
        /// <param name="receiveHandle"></param>
        /// <returns></returns>
        public static ISocketInfo CreateClient(ClientIndentity clientIndentity, EndPoint serverEndPoint, Action<SocketMessageInfo> receiveHandle)
        {
            // Argument checks happen in the SocketClientInfo constructor, after the socket is
            // already bound.
            return new SocketClientInfo(clientIndentity, serverEndPoint, CreateSocket(), receiveHandle);
        }

        /// <summary>
        /// 创建socket
        /// </summary>
        /// <returns></returns>
        static System.Net.Sockets.Socket CreateSocket()
        {
            SocketConfig config = GetConfig();

            System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);

            for (int i = config.Port; i < config.Port + 100; i++)
            {
                try
                {
                    // Binds config.Port, not i. On error 10048, address in use, the port is
                    // advanced and the bind retried, e.g. port 60 busy leads to a bind on 61.
                    // Other socket errors are logged and rethrown.
                    socket.Bind(new IPEndPoint(IPAddress.Parse(config.HostName), config.Port));
                }
                catch (SocketException se)
                {
                    if (se.ErrorCode == 10048)//矩阵中不同的套接字已允许使用地址 ，称端口被占用
                        config.Port++;
                    else
                    {
                        Console.WriteLine("Error: " + se.Message);
                        throw;
                    }
                    continue;
                }
                break;
            }

            // Prints the port last tried, which is the bound one on success.
            Console.WriteLine(string.Format("监听信息：{0}:{1}", config.HostName, config.Port));
            return socket;
        }

        /// <summary>
        /// 获取Socket配置
        /// </summary>
        /// <returns></returns>
        private static SocketConfig GetConfig()
        {
            // Port 60 is used only when HostName is unset. If HostName is set but Port does not
            // parse, TryParse leaves port at 0, and the local address is used with port 0.
            int port = 60;
            string hostName = ConfigurationManager.AppSettings["HostName"];

            if (!string.IsNullOrEmpty(hostName))
            {
                if (int.TryParse(ConfigurationManager.AppSettings["Port"], out port))
                {
                    return new SocketConfig(hostName, port);
                }
            }
            return new SocketConfig(GetIP(), port);
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        private static string GetIP()
        {
            string hostName = string.Empty;
            // Connecting a UDP socket sends no data; it only picks a route, so LocalEndPoint shows
            // the IPv4 address of the interface used to reach outside hosts.
            using (var socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
            {
                socket.Connect("8.8.8.8", 65535);
                var endPoint = socket.LocalEndPoint as IPEndPoint;
                hostName = endPoint.Address.ToString();
            }

            return hostName;
        }
    }
}
