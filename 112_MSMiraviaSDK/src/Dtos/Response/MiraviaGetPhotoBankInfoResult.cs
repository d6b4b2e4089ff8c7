/*
 * Photo bank info response. Info gives capacity and usage as whole numbers alongside the error
 * fields, and it has no success flag of its own.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaGetPhotoBankInfoResult
    {
        // 获取图片空间信息的返回结果
        public Info result { get; set; }

        public class Info
        {
            // 获取图片信息失败报错原因
            public string error_message { get; set; }
            // 获取图片信息列表容量
            public long capicity { get; set; }
            // 获取图片信息已使用空间
            public long useage { get; set; }
            // 错误码
            public long error_code { get; set; }
        }
    }
}
