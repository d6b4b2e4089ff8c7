namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class GetConversationListRequestModel
    {
        /// <summary>
        /// Paging direction through the conversation list.
        /// </summary>
        public string direction { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Paging mark in nanoseconds, the page result's next_message_time_nano.
        /// </summary>
        public long next_timestamp_nano { get; set; }
        public int page_size { get; set; }
    }
}
