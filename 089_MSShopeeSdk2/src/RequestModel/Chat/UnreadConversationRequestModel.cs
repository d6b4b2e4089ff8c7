/*
 * Request body naming the conversation to mark unread by its id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class UnreadConversationRequestModel
    {
        public long conversation_id { get; set; }
    }
}
