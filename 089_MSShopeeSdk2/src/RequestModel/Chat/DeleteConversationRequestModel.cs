/*
 * Request body naming one chat conversation by its numeric id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class DeleteConversationRequestModel
    {
        public long conversation_id { get; set; }
    }
}
