/*
 * Page of sessions with the paging markers next_start_time, has_more and last_session_id; errors
 * come in err_code and err_message.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.IMResponse
{
    public class GetSessionListResponse : ErrorBase
    {
        public Data data { get; set; }

        public bool success { get; set; }

        public string err_code { get; set; }

        public string err_message { get; set; }

        public class Data
        {
            public Session_List[] session_list { get; set; }

            /// <summary>
            /// A long here, whereas GetSessionListRequest.start_time is a string, so passing it
            /// back needs a conversion.
            /// </summary>
            public long next_start_time { get; set; }

            public bool has_more { get; set; }

            public string last_session_id { get; set; }
        }

        /// <summary>
        /// Same fields as GetSessionDetailResponse.Data, except self_position and to_position,
        /// which are strings here.
        /// </summary>
        public class Session_List
        {
            public string summary { get; set; }

            public int unread_count { get; set; }

            public string last_message_id { get; set; }

            public string head_url { get; set; }

            public string self_position { get; set; }

            public long last_message_time { get; set; }

            public string site_id { get; set; }

            public string session_id { get; set; }

            public string title { get; set; }

            public long buyer_id { get; set; }

            public string to_position { get; set; }

            public string[] tags { get; set; }
        }
    }
}
