/*
 * Carries session_id and last_read_message_id, both strings omitted when null.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class ReadSessionRequest
    {
        public string session_id { get; set; }

        public string last_read_message_id { get; set; }
    }
}
