/*
 * Carries session_id and message_id as strings, omitted when null.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class MessageRecallRequest
    {
        public string session_id { get; set; }

        public string message_id { get; set; }
    }
}
