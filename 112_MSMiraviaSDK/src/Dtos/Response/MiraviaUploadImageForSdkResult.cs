/*
 * Image upload response for the SDK call. Info mirrors MiraviaUploadImageResult, except that the
 * outcome flag is named is_success instead of success.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaUploadImageForSdkResult
    {
        // 上传图片的返回结果
        public Info result { get; set; }
        /// <summary>
        /// Photo bank sizes are strings while width and height are longs, so any arithmetic on the
        /// sizes needs parsing first.
        /// </summary>
        public class Info
        {
            // 图片保存文件名
            public string file_name { get; set; }
            // 上传失败原因
            public string error_message { get; set; }
            // 图片宽
            public long width { get; set; }
            // 已使用空间
            public string photobank_used_size { get; set; }
            // 错误码
            public long error_code { get; set; }
            // 空间总容量
            public string photobank_total_size { get; set; }
            // 图片 URL
            public string photobank_url { get; set; }
            // 图片高
            public long height { get; set; }
            // 状态码
            public string status { get; set; }
            // 是否上传成功
            public bool is_success { get; set; }

        }
    }
}
