/*
 * Holds one chat message: the sending and receiving accounts with their AccountType, the send
 * time, the shop, site and session it belongs to, its template, type and status, and the Content
 * object that carries the body.
 */
using System;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 会话中的一条消息
    /// </summary>
    public class MessageInfo
    {
        public long Id { get; set; }
        public string MessageId { get; set; }
        public string SessionId { get; set; }
        public int ShopId { get; set; }
        public string SiteId { get; set; }
        public string FromAccountId { get; set; }
        public AccountType FromAccountType { get; set; }
        public string ToAccountId { get; set; }
        public AccountType ToAccountType { get; set; }
        public DateTime SendTime { get; set; }
        public MessageTemplate TemplateId { get; set; }
        public MessageType Type { get; set; }
        public MessageStatus Status { get; set; }
        public string ProcessMsg { get; set; }
        public bool AutoReply { get; set; }
        /// <summary>
        /// MessageManage's right-click handler reaches through Content to set OwnerViewModel, so
        /// the commands on a message can act on the page's view model.
        /// </summary>
        public MessageContent Content { get; set; }
    }
}
