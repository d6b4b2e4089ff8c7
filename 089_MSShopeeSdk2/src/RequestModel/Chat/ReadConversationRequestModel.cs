/*
 * Names a conversation together with the last read message id, held as a string.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class ReadConversationRequestModel
    {
        public long conversation_id { get; set; }
        public string last_read_message_id { get; set; }
    }
}
