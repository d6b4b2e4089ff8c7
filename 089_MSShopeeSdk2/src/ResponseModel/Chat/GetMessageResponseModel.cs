/*
 * Holds one page of chat messages plus page_result, whose next_offset string marks the next page.
 * Each Message records sender and receiver ids, shop ids, message_type, status, source and a
 * Content object. Content has slots for text, sticker ids, a url, a file server id, a shop id,
 * order_sn and item_id. Slots that are not set stay null or 0.
 */
using MS.Shopee.Sdk2.Converter;
using MS.Shopee.Sdk2.Enum;
using Newtonsoft.Json;


namespace MS.Shopee.Sdk2.ResponseModel.Chat
{
    public class GetMessageResponseModel
    {
        public Message[] messages { get; set; }
        public Page_Result page_result { get; set; }
        public class Page_Result
        {
            public string next_offset { get; set; }
            public int page_size { get; set; }
        }
        public class Message
        {
            public string message_id { get; set; }
            public int from_id { get; set; }
            public int to_id { get; set; }
            public int from_shop_id { get; set; }
            public int to_shop_id { get; set; }
            public string message_type { get; set; }
            public Content content { get; set; }
            public string conversation_id { get; set; }
            public long created_timestamp { get; set; }
            public string region { get; set; }
            public string status { get; set; }
            public int message_option { get; set; }
            public string source  { get; set; }
        }
        public class Content
        {
            public string text { get; set; }
            public string sticker_id { get; set; }
            public string sticker_package_id { get; set; }
            public string url { get; set; }
            public int file_server_id { get; set; }
            public int shop_id { get; set; }
            public string order_sn { get; set; }
            public long item_id { get; set; }
        }
    }
}
