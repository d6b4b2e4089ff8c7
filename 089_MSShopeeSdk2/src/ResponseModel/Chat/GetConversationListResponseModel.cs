/*
 * Holds one page of a conversation list: the conversations array plus page_result, whose more flag
 * and next_cursor describe where the next page would start. Each Conversation carries the peer's
 * id, name and avatar, its unread count and pin state, and a summary of its latest message. The
 * content of that latest message keeps only text.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.Converter;
using Newtonsoft.Json;


namespace MS.Shopee.Sdk2.ResponseModel.Chat
{
    public class GetConversationListResponseModel
    {
        public Page_Result page_result { get; set; }
        public Conversation[] conversations { get; set; }
        public class Page_Result
        {
            public int page_size { get; set; }
            public Next_Cursor next_cursor { get; set; }
            public bool more { get; set; }

        }
        public class Next_Cursor
        {
            /// <summary>
            /// Both cursor parts are kept as strings, so the nanosecond time is never held as a
            /// number in this model.
            /// </summary>
            public string next_message_time_nano { get; set; }
            public string conversation_id { get; set; }
        }
        public class Conversation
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
        }
        public class Latest_Message_Content
        {
            public string text { get; set; }
        }
    }
}
