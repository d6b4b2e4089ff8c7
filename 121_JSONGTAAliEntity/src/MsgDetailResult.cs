/*
 * Holds one message of a buyer conversation, built by an empty constructor or by a full one that
 * copies each argument to its property, with the shop kept out of JSON.
 */
using System;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A message of a buyer conversation.
    /// </summary>
    public class MsgDetailResult
    {
        public MsgDetailResult()
        {
        }

        public MsgDetailResult(OnlineShop shop, long? id, DateTime gmtCreate, string senderName, MsgTypes messageType, string content, long? externId, MsgFilePath2[] filePaths, MsgSummary2 summary, string channelId)
        {
            CurrentShop = shop;
            // Null ids become 0, so a message with no Id or ExternId looks the same as one whose
            // id is 0.
            Id = id ?? 0;
            GmtCreate = gmtCreate;
            SenderName = senderName;
            MessageType = messageType;
            Content = content;
            ExternId = externId ?? 0;
            FilePaths = filePaths;
            Summary = summary;
            ChannelId = channelId;
        }

        /// <summary>
        /// Not written to or read from JSON, so a deserialised message has a null shop until one is
        /// set.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public long Id { get; set; }

        public DateTime GmtCreate { get; set; }

        public string SenderName { get; set; }

        public MsgTypes MessageType { get; set; }

        public string Content { get; set; }

        public long ExternId { get; set; }

        public MsgFilePath2[] FilePaths { get; set; }

        public MsgSummary2 Summary { get; set; }

        public string ChannelId { get; set; }
    }
}
