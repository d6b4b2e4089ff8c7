/*
 * Image fetch response. data comes back as a raw string, and the error code comes as
 * error_code_str, a string rather than the long used in sibling results.
 */
using MS.Miravia.SDK.Model;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaWbimageGetResult
    {
        // 接口返回结果
        public Info result { get; set; }

        public class Info
        {
            // 获取图片信息失败报错原因
            public string error_message { get; set; }
            // 返回数据
            public string data { get; set; }
            // 获取是否成功
            public bool success { get; set; }
            // 错误码
            public string error_code_str { get; set; }
        }
    }
}
