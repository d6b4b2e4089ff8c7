/*
 * Response for querying images by path. images arrives as one string, not an array, so any
 * structure inside it is not parsed here.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaQueryPhotoBankImageByPathsResult
    {
        // 获取图片信息列表的查询结果
        public Info result { get; set; }

        public class Info
        {
            // 获取图片信息失败报错原因
            public string error_message { get; set; }
            // 图片信息列表
            public string images { get; set; }
            // 错误码
            public long error_code { get; set; }
        }
    }
}
