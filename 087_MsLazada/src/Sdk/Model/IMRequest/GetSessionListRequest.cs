/*
 * All three fields are strings, so DictionaryParams omits the unset ones.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class GetSessionListRequest
    {
        public string last_session_id { get; set; }

        public string start_time { get; set; }

        public string page_size { get; set; }
    }
}
