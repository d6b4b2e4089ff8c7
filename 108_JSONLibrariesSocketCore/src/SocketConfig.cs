/*
 * Host name and port that the factory binds new sockets to.
 */
namespace JSON.Libraries.Socket.Core
{
    public class SocketConfig
    {
        public SocketConfig(string hostName, int port)
        {
            HostName = hostName;
            Port = port;
        }

        public string HostName { get; set; }
        public int Port { get; set; }
    }
}
