/*
 * Request body naming the conversation to unpin by its id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class UnpinConversationRequestModel
    {
        public long conversation_id { get; set; }
    }
}
