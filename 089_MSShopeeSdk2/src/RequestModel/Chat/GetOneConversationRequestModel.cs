/*
 * Request body naming the single conversation to fetch by its id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class GetOneConversationRequestModel
    {
        public long conversation_id { get; set; }
    }
}
