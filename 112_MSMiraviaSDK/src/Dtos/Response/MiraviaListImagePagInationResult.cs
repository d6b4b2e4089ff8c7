/*
 * Paginated image listing response. Info carries status, the page of images, the totals and an
 * echo of the query that produced them. A caller can read the current page and page size back from
 * the echo to ask for the next page.
 */
using MS.Miravia.SDK.Model;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaListImagePagInationResult
    {
        // 获取图片信息列表的查询结果
        public Info result { get; set; }

        /// <summary>
        /// total and total_page are taken as sent by the server and are not derived here.
        /// </summary>
        public class Info
        {
            // 获取图片信息失败报错原因
            public string error_message { get; set; }
            // 图片列表
            public ImageInfo[] images { get; set; }
            // 该条件下媒体中心图片数量总和
            public long total { get; set; }
            // 获取成功
            public bool success { get; set; }
            // [查询条件] 该查询条件
            public QueryInfo query { get; set; }
            // 该条件下媒体中心图片总页数
            public long total_page { get; set; }
            // 错误码
            public long error_code { get; set; }
        }

        /// <summary>
        /// Page fields are long here, while the media center page result uses int for page_size.
        /// </summary>
        public class QueryInfo
        {
            // 分组ID，6表示回收站
            public string group_id { get; set; }
            // 当前页
            public long current_page { get; set; }
            // 图片位置类型（g表示海外，t表示临时素材图，所有海外应该传g）
            public string location_type { get; set; }
            // 每页图片数
            public long page_size { get; set; }
        }

        /// <summary>
        /// Timestamps stay strings and are not parsed. Numeric size fields default to zero when a
        /// key is absent.
        /// </summary>
        public class ImageInfo
        {
            // 图片创建时间
            public string gmt_create { get; set; }
            // 分组ID
            public string group_id { get; set; }
            // 图片ID
            public long iid { get; set; }
            // 图片宽度
            public long width { get; set; }
            // 文件名
            public string display_name { get; set; }
            // 图片更改时间
            public string gmt_modified { get; set; }
            // 图片引用次数
            public long reference_count { get; set; }
            // 图片大小
            public long file_size { get; set; }
            // 图片url
            public string url { get; set; }
            // 图片高度
            public long height { get; set; }
            // 图片状态
            public string status { get; set; }
        }
    }
}
