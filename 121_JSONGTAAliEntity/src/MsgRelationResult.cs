/*
 * Holds one buyer conversation of the message centre: the other party, its colour mark, its read
 * and handled flags, its unread count and its last message. The full constructor copies each
 * argument to the property of the same name, and the empty one leaves every property at its
 * default.
 */
using System;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A buyer conversation of the message centre.
    /// </summary>
    public class MsgRelationResult
    {
        public MsgRelationResult()
        {
        }

        public MsgRelationResult(OnlineShop shop, MsgSources source, string channelId, DateTime messageTime, long? childId, string childName, string otherLoginId, string otherName, MsgRank rank,
            bool dealStat, bool readStat, int unreadCount, long lastMessageId, string lastMessageContent, bool lastMessageIsOwn, string orderId)
        {
            CurrentShop = shop;
            Source = source;
            ChannelId = channelId;
            MessageTime = messageTime;
            // Of the ids, only ChildId is nullable here, and null becomes 0; LastMessageId must be
            // given.
            ChildId = childId ?? 0;
            ChildName = childName;
            OtherLoginId = otherLoginId;
            OtherName = otherName;
            Rank = rank;
            DealStat = dealStat;
            ReadStat = readStat;
            UnreadCount = unreadCount;
            LastMessageId = lastMessageId;
            LastMessageContent = lastMessageContent;
            LastMessageIsOwn = lastMessageIsOwn;
            OrderId = orderId;
        }

        /// <summary>
        /// Left out of JSON, so a stored conversation comes back with a null shop until it is set
        /// again.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public MsgSources Source { get; set; }

        public string ChannelId { get; set; }

        public DateTime MessageTime { get; set; }

        public long ChildId { get; set; }

        public string ChildName { get; set; }

        public string OtherLoginId { get; set; }

        public string OtherName { get; set; }

        public MsgRank Rank { get; set; }

        public bool DealStat { get; set; }

        public bool ReadStat { get; set; }

        /// <summary>
        /// Stored as given and never checked against ReadStat.
        /// </summary>
        public int UnreadCount { get; set; }

        public long LastMessageId { get; set; }

        public string LastMessageContent { get; set; }

        public bool LastMessageIsOwn { get; set; }

        public string OrderId { get; set; }
    }
}
