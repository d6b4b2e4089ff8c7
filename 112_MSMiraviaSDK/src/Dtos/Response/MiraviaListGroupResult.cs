/*
 * Image group list response. Info holds success and error fields plus an array of groups, each an
 * ID and name pair.
 */
using MS.Miravia.SDK.Model;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaListGroupResult
    {
        // 获取图片分组列表的查询结果
        public Info result { get; set; }

        public class Info
        {
            // 获取图片信息失败报错原因
            public string error_message { get; set; }
            // 获取成功
            public bool success { get; set; }
            // 错误码
            public long error_code { get; set; }
            // 图片分组列表
            public PhotoBankImageGroupList[] photo_bank_image_group_list { get; set; }
        }

        /// <summary>
        /// Group IDs are strings, matching the string group_id echoed in the paginated image query.
        /// </summary>
        public class PhotoBankImageGroupList
        {
            // 分组ID
            public string group_id { get; set; }
            // 分组名称
            public string group_name { get; set; }
        }
    }
}
