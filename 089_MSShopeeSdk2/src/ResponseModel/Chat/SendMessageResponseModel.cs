/*
 * Echo of a sent chat message: its id, type, receiver, region, creation time and text content.
 * conversation_id is a long here, while the other chat models hold it as a string.
 */
using MS.Shopee.Sdk2.Converter;
using MS.Shopee.Sdk2.Enum;
using Newtonsoft.Json;


namespace MS.Shopee.Sdk2.ResponseModel.Chat
{
    public class SendMessageResponseModel
    {   
        public string region { get; set; }
        public string message_id { get; set; }
        public int to_id { get; set; }
        public string message_type { get; set; }
        public Content content { get; set; }
        public long conversation_id { get; set; }
        public long created_timestamp { get; set; }
        public int message_option { get; set; }
        public class Content
        {
            public string text { get; set; }
        }
    }
}
