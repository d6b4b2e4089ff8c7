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
        /// Paging mark in nanoseconds, held in an int.
        /// </summary>
        public int next_timestamp_nano { get; set; }
        public int page_size { get; set; }
    }
}
