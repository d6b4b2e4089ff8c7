/*
 * Result of AriseImage.UploadImageForSdk, with the whole outcome held in the nested Info.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class AriseUploadImageForSdkResult
    {
        public Info result { get; set; }
        public class Info
        {
            public string error_message { get; set; }
            /// <summary>
            /// 用户的图片银行已使用大小。单位B
            /// </summary>
            public string photobank_used_size { get; set; }
            public string file_name { get; set; }
            /// <summary>
            /// 用户的图片银行的总容量。单位B
            /// </summary>
            public string photobank_total_size { get; set; }
            /// <summary>
            /// Width and height are numbers, but both photobank sizes in this Info are strings, so
            /// parse them before doing arithmetic.
            /// </summary>
            public long width { get; set; }
            public long error_code { get; set; }
            /// <summary>
            /// Success is reported as is_success here but as success in AriseUploadImageResult, so
            /// code handling both results must read the matching field.
            /// </summary>
            public bool is_success { get; set; }
            public string photobank_url { get; set; }
            public long height { get; set; }
            public string status { get; set; }
        }

    }
}
