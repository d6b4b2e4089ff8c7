/*
 * Holds a single conversation with the same fields as a Conversation entry of the conversation
 * list response, placed at the top level and with its own nested Latest_Message_Content, which
 * keeps only text. It carries the peer's id, name and avatar, unread count, pin state and the ids
 * of the last read and latest messages.
 */
using MS.Shopee.Sdk2.Converter;
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.RequestModel.Chat;
using Newtonsoft.Json;


namespace MS.Shopee.Sdk2.ResponseModel.Chat
{
    public class GetOneConversationResponseModel
    {
        public string conversation_id { get; set; }
        public int to_id { get; set; }
        public string to_name { get; set; }
        public string to_avatar { get; set; }
        public int shop_id { get; set; }
        public int unread_count { get; set; }
        public bool pinned { get; set; }
        public string last_read_message_id { get; set; }
        public string latest_message_id { get; set; }
        public string latest_message_type { get; set; }
        public Latest_Message_Content latest_message_content { get; set; }
        public int latest_message_from_id { get; set; }
        public long last_message_timestamp { get; set; }
        public int last_message_option { get; set; }
        public string max_general_option_hide_time { get; set; }
        public class Latest_Message_Content
        {
            public string text { get; set; }
        }
    }
}
