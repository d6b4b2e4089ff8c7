namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// Base of every response: the service returns either an error_response or a method-specific
    /// response object.
    /// </summary>
    public class ErrorBase
    {
        /// <summary>
        /// Null on success; when it is set, the method-specific response is normally absent.
        /// </summary>
        public ErrorBase.Error_Response error_response { get; set; }


        /// <summary>
        /// error_response
        /// </summary>
        public class Error_Response
        {
            /// <summary>
            /// code
            /// </summary>
            public int code { get; set; }

            /// <summary>
            /// msg
            /// </summary>
            public string msg { get; set; }

            /// <summary>
            /// sub_code
            /// </summary>
            public string sub_code { get; set; }

            /// <summary>
            /// sub_msg
            /// </summary>
            public string sub_msg { get; set; }

            /// <summary>
            /// request_id
            /// </summary>
            public string request_id { get; set; }
        
        }

    }
}
