/*
 * Body type for UploadTempImage. It matches the SDK upload result field for field but uses its own
 * nested Info type. Values can't be assigned across the two without copying, and renaming a
 * property here breaks the mapping from the reply's keys.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class AriseUploadTempImageResult
    {
        /// <summary>
        /// Stays null when the reply has no result object.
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
                // Numeric, while error_message carries the readable text; check is_success first.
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
