/*
 * Message carried in each datagram as JSON: type, title, content, time, sender identity, signature
 * and an id used to match confirmations. Json.NET rebuilds it through the constructor, whose
 * parameter names match the property names.
 */
using JSON.Libraries.Socket.Core.Message;
using System;

namespace JSON.Libraries.Socket.Core
{
    public class SocketMessageInfo
    {
        public SocketMessageInfo(ClientIndentity clientIndentity, MessageType messageType, string title, string content, DateTime messageTime)
        {
            MessageType = messageType;
            Content = content;
            ClientIndentity = clientIndentity;
            Title = title;
            MessageTime = messageTime;
        }

        /// <summary>
        /// 消息信息类型
        /// </summary>
        public MessageType MessageType { get; private set; }

        /// <summary>
        /// 消息标题
        /// </summary>
        public string Title { get; set; }

        public DateTime MessageTime { get; set; }

        /// <summary>
        /// 消息实体内容
        /// </summary>
        public string Content { get; private set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Base64 MD5 signature over the sender's identity and Content, set by MessageHelper just
        /// before sending.
        /// </summary>
        public string Sign { get; set; }

        public int MessageId { get; set; }

        public ClientIndentity ClientIndentity { get; private set; }
    }
}
