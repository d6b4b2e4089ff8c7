/*
 * Extension method that signs a message with its sender's identity, serializes it to UTF-8 JSON
 * and sends it as one UDP datagram to the given endpoint.
 */
using JSON.Libraries.Socket.Core;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace JSON.Libraries.Socket.Core.Common
{
    public static class MessageHelper
    {
        public static void SendMessage(this System.Net.Sockets.Socket socket, EndPoint endPoint, SocketMessageInfo message)
        {
            if (message.ClientIndentity == null)
            {
                throw new ArgumentNullException("客户端信息不能为空");
            }

            if (message == null)
            {
                throw new ArgumentException("消息内容不能为空");
            }

            if (endPoint == null)
            {
                throw new ArgumentException("终端信息不能为空");
            }

            // Sign is set before serializing so that it travels inside the JSON, where receivers
            // compare it with one they recompute from ClientIndentity and Content.
            message.Sign = MessageSignHelper.GetSign(message.ClientIndentity, message.Content);
            try
            {
                // Serialization and send failures are caught and dropped, so callers get no error.
                byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
                socket.SendTo(data, endPoint);
            }
            catch (Exception)
            {
            }
        }
    }
}
