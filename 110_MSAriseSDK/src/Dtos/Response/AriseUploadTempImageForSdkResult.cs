/*
 * Body type that UploadTempImageForSdk deserializes its reply into. It holds one nested Info
 * object under result, with a success flag, a numeric error code and message, the source file
 * name, and the image URL with its width and height.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class AriseUploadTempImageForSdkResult
    {
        /// <summary>
        /// Stays null if the reply body has no result object, so check it before reading
        /// is_success.
        /// </summary>
        public Info result
        {
            get;
            set;
        }
        public class Info
        {
            /// <summary>
            /// 错误信息
            /// </summary>
            public string error_message
            {
                get;
                set;
            }
            /// <summary>
            /// 源文件名
            /// </summary>
            public string src_file_name
            {
                get;
                set;
            }
            /// <summary>
            /// 宽度
            /// </summary>
            public long width
            {
                get;
                set;
            }
            /// <summary>
            /// 错误码
            /// </summary>
            public long error_code
            {
                // A numeric code, unlike the string Code on AriseResponse, so the two can't be
                // compared directly.
                get;
                set;
            }
            /// <summary>
            /// 是否成功
            /// </summary>
            public bool is_success
            {
                get;
                set;
            }
            /// <summary>
            /// url链接
            /// </summary>
            public string url
            {
                get;
                set;
            }
            /// <summary>
            /// 高度
            /// </summary>
            public long height
            {
                get;
                set;
            }
        }
    }
}
