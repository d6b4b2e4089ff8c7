/*
 * Request body naming the conversation to pin by its id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class PinConversationRequestModel
    {
        public long conversation_id { get; set; }
    }
}
