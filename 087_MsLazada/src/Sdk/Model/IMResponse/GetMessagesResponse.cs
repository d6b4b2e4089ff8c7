/*
 * Deserialization target for a page of messages: the top level holds a success flag, an error code
 * and message, and a Data object whose message_list array carries the messages alongside paging
 * fields. No property has a JsonProperty attribute, so each JSON key binds by property name, and
 * renaming a property leaves it unfilled.
 */
using System;

namespace Ms.Lazada.Sdk.Model.IMResponse {
    using System;

    using Newtonsoft.Json;

    public class GetMessagesResponse:Ms.Lazada.Model.Response.ErrorBase {
        public Data data {
            get; set;
        }

        public bool success {
            get; set;
        }

        public string err_code {
            get; set;
        }

        public string err_message {
            get; set;
        }

        public class Data {
            public string last_message_id {
                get; set;
            }

            public Message_List[] message_list {
                get; set;
            }

            /// <summary>
            /// Paging state for the next request; next_start_time is Int64, so values past the int
            /// range still fit.
            /// </summary>
            public Int64 next_start_time {
                get; set;
            }

            public bool has_more {
                get; set;
            }
        }

        /// <summary>
        /// Each array entry is one message despite the plural-looking name; from_account_type,
        /// to_account_type, type and status arrive as raw ints with no meaning attached here.
        /// </summary>
        public class Message_List {
            public int from_account_type {
                get; set;
            }

            public string process_msg {
                get; set;
            }

            public string session_id {
                get; set;
            }

            public string message_id {
                get; set;
            }

            public int type {
                get; set;
            }

            public string content {
                get; set;
            }

            public string to_account_id {
                get; set;
            }

            public Int64 send_time {
                get; set;
            }

            public bool auto_reply {
                get; set;
            }

            public int to_account_type {
                get; set;
            }

            public string site_id {
                get; set;
            }

            public Int64 template_id {
                get; set;
            }

            public string from_account_id {
                get; set;
            }

            public int status {
                get; set;
            }

        }
    }
}
