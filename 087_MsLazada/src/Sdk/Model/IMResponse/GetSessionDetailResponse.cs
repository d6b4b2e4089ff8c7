/*
 * Session detail response that reports errors through err_code and err_message rather than
 * ResponseBase's error_code and error_msg.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.IMResponse
{
    public class GetSessionDetailResponse : ErrorBase
    {
        public Data data { get; set; }

        public bool success { get; set; }

        public string err_code { get; set; }

        public string err_message { get; set; }

        public class Data
        {
            public string summary { get; set; }

            public int unread_count { get; set; }

            public string last_message_id { get; set; }

            public string head_url { get; set; }

            /// <summary>
            /// self_position and to_position are long here but string in
            /// GetSessionListResponse.Session_List, so values cannot be copied between them without
            /// conversion.
            /// </summary>
            public long self_position { get; set; }

            public long last_message_time { get; set; }

            public string site_id { get; set; }

            public string session_id { get; set; }

            public string title { get; set; }

            public long buyer_id { get; set; }

            public long to_position { get; set; }

            public string[] tags { get; set; }
        }
    }
}
