/*
 * Temporary image upload response for the SDK call, giving the stored URL, the original file name,
 * the dimensions and the outcome.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaUploadTempImageForSdkResult
    {
        // 上传临时图片的返回结果
        public Info result { get; set; }
        public class Info
        {
            // 保存的图片URL
            public string url { get; set; }
            // 上传失败原因
            public string error_message { get; set; }
            // 图片宽
            public long width { get; set; }
            // 图片上传前文件名
            public string src_file_name { get; set; }
            // 错误码
            public long error_code { get; set; }
            // 图片高
            public long height { get; set; }
            /// <summary>
            /// This is false when the key is absent, since a bool defaults to false.
            /// </summary>
            public bool is_success { get; set; }
        }
    }
}
