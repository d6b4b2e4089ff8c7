/*
 * Response carrying one number: the total count of unread conversations.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Chat
{
    public class GetUnreadConversationCountResponseModel
    {
        public int total_unread_count { get; set; }
    }
}
