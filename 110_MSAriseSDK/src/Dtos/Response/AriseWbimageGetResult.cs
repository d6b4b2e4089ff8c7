/*
 * Body type for WbimageGet. Under result it holds a success flag, the returned data as a string,
 * and an error message and error code, both also strings.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class AriseWbimageGetResult
    {
        /// <summary>
        /// result
        /// </summary>
        public Info result
        {
            get;
            set;
        }
        public class Info
        {
            /// <summary>
            /// error_message
            /// </summary>
            public string error_message
            {
                get;
                set;
            }
            /// <summary>
            /// data
            /// </summary>
            public string data
            {
                get;
                set;
            }
            /// <summary>
            /// success
            /// </summary>
            public bool success
            {
                // Named success here, and error_code_str is a string, unlike is_success and the
                // numeric error_code on the upload results.
                get;
                set;
            }
            /// <summary>
            /// error_code_str
            /// </summary>
            public string error_code_str
            {
                get;
                set;
            }
        }
    }
}
