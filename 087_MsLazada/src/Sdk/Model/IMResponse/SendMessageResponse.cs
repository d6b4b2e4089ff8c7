/*
 * Returns the message id, template id and current time; template_id is an int here, while
 * SendMessageRequest sends it as a string.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.IMResponse
{
    public class SendMessageResponse : ErrorBase
    {
        public Data data { get; set; }

        public bool success { get; set; }

        public string err_code { get; set; }

        public string err_message { get; set; }

        public class Data
        {
            public string message_id { get; set; }

            public int template_id { get; set; }

            public long current_time { get; set; }
        }
    }
}
