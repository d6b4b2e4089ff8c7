/*
 * When DictionaryParams flattens this, start_time and page_size always appear, as 0 if unset,
 * while null strings are skipped.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class GetMessagesRequest
    {
        public string session_id { get; set; }
        public long start_time { get; set; }
        public int page_size { get; set; }
        public string last_message_id { get; set; }
    }
}
