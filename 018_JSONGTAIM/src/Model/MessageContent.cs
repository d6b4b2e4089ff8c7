/*
 * Turns a stored message into a typed object: CreateInstance maps the template to one subclass,
 * reads the JSON content into it with Newtonsoft.Json, then fills the envelope fields (sender
 * type, time, status, ids, shop) from its arguments. Each subclass adds the fields its template's
 * JSON carries and reports its own template through Type. MessageStatus is the one property that
 * raises PropertyChanged, so a bubble can follow a status change after creation.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 消息内容: the message's JSON content read as the class its template names, plus the
    /// message fields the bubbles and the right-click commands need.
    /// </summary>
    public abstract class MessageContent : INotifyPropertyChanged
    {
        private MessageStatus _messageStatus;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fixed per subclass rather than read from the JSON, so it reports the class chosen, not
        /// the template passed in.
        /// </summary>
        public abstract MessageTemplate Type { get; }
        public AccountType SendType { get; set; }
        public DateTime SendTime { get; set; }
        public string MessageId { get; set; }
        public string SessionId { get; set; }
        public int ShopId { get; set; }

        public MessageStatus MessageStatus
        {
            get { return _messageStatus; }
            // Raises PropertyChanged only when the status actually changes.
            set { if (_messageStatus != value) { _messageStatus = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MessageStatus")); } }
        }

        /// <summary>
        /// 所属的视图模型(右击命令由此找到它)
        /// </summary>
        [JsonIgnore]
        public object OwnerViewModel { get; set; }

        /// <summary>
        /// Templates without a class of their own are read as text.
        /// </summary>
        public static MessageContent CreateInstance(string content, MessageTemplate template, AccountType sendType, DateTime sendTime, MessageStatus status, string messageId, string sessionId, int shopId)
        {
            Type type;
            // Six templates get their own class; every other one, Txt included, falls to
            // MessageForContent.
            switch (template)
            {
                case MessageTemplate.Img: type = typeof(MessageForImg); break;
                case MessageTemplate.Emoji: type = typeof(MessageForEmoji); break;
                case MessageTemplate.Item: type = typeof(MessageForItem); break;
                case MessageTemplate.Order: type = typeof(MessageForOrder); break;
                case MessageTemplate.Follow: type = typeof(MessageForFollow); break;
                case MessageTemplate.SysMsg: type = typeof(MessageForSystem); break;
                default: type = typeof(MessageForContent); break;
            }
            // Empty or whitespace content, or JSON that reads as null, yields a blank instance of
            // the chosen type; malformed JSON throws from JsonConvert and leaves CreateInstance.
            var msg = (MessageContent)(string.IsNullOrWhiteSpace(content) ? null : JsonConvert.DeserializeObject(content, type)) ?? (MessageContent)Activator.CreateInstance(type);
            // Assigned after deserializing, so these arguments override any same-named values in
            // the JSON.
            msg.SendType = sendType;
            msg.SendTime = sendTime;
            msg.MessageStatus = status;
            msg.MessageId = messageId;
            msg.SessionId = sessionId;
            msg.ShopId = shopId;
            return msg;
        }
    }

    public class MessageForContent : MessageContent
    {
        /// <summary>
        /// Reports Txt even when CreateInstance chose this class for an unlisted template.
        /// </summary>
        public override MessageTemplate Type { get { return MessageTemplate.Txt; } }
        public string Txt { get; set; }
    }

    public class MessageForImg : MessageContent
    {
        public override MessageTemplate Type { get { return MessageTemplate.Img; } }
        public string ImgUrl { get; set; }
        /// <summary>
        /// Width and Height are strings here, unlike the nullable ints of FavoritesModel.
        /// </summary>
        public string Width { get; set; }
        public string Height { get; set; }
    }

    public class MessageForEmoji : MessageContent
    {
        public override MessageTemplate Type { get { return MessageTemplate.Emoji; } }
        public string Txt { get; set; }
        public string SmallImgUrl { get; set; }
    }

    public class MessageForItem : MessageContent
    {
        public override MessageTemplate Type { get { return MessageTemplate.Item; } }
        public string ItemId { get; set; }
        public string Title { get; set; }
        public string IconUrl { get; set; }
    }

    public class MessageForOrder : MessageContent
    {
        public override MessageTemplate Type { get { return MessageTemplate.Order; } }
        public string OrderId { get; set; }
        public string IconUrl { get; set; }
    }

    public class MessageForFollow : MessageContent
    {
        public override MessageTemplate Type { get { return MessageTemplate.Follow; } }
    }

    public class MessageForSystem : MessageContent
    {
        public override MessageTemplate Type { get { return MessageTemplate.SysMsg; } }
        public string txt { get; set; }
        /// <summary>
        /// Holds the original text of a recalled message, read from the content JSON.
        /// </summary>
        public Recall recallContent { get; set; }

        /// <summary>
        /// 本地生成(非服务器消息)
        /// </summary>
        public bool IsLocal { get; set; }
    }

    /// <summary>
    /// 撤回的原文
    /// </summary>
    public class Recall
    {
        public string oldMsgTxt { get; set; }
    }
}
