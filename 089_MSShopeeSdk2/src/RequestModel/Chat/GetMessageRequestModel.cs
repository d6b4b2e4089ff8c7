/*
 * Names one conversation and pages its messages with a string offset and an int page size.
 */
namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class GetMessageRequestModel
    {
        public string offset { get; set; }
        public int page_size { get; set; }
        public long conversation_id { get; set; }
    }
}
