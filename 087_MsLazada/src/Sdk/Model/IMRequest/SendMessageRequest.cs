/*
 * Every field is a string except width and height, which are nullable ints, so like the strings
 * they are omitted when null.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class SendMessageRequest
    {
        public string session_id { get; set; }

        public string template_id { get; set; }

        public string txt { get; set; }

        public string img_url { get; set; }

        public int? width { get; set; }

        public int? height { get; set; }

        public string item_id { get; set; }

        public string order_id { get; set; }
    }
}
