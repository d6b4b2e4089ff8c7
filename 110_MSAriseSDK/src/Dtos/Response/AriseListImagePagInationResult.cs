namespace MS.Arise.SDK.Dtos.Response
{
/// <summary>
/// One page of image bank images.
/// </summary>
public class AriseListImagePagInationResult
{
        public Info result { get; set; }
        public class Info
        {
            public string error_message { get; set; }
            /// <summary>
            /// 查询的图片信息列表
            /// </summary>
            public ImageInfo[] images { get; set; }
            /// <summary>
            /// Total number of images across all pages.
            /// </summary>
            public long total { get; set; }
            public bool success { get; set; }
            /// <summary>
            /// 本次查询信息
            /// </summary>
            public QueryInfo query { get; set; }
            /// <summary>
            /// Page count derived from total and page_size.
            /// </summary>
            public long total_page { get; set; }
            public long error_code { get; set; }

        }

        public class QueryInfo
        {
            /// <summary>
            /// 查询分组id. 默认为:0 . 0为根分组, 网站上的未分组风格, 可以通过分组id为0搜出.
            /// </summary>
            public string group_id { get; set; }
            /// <summary>
            /// 当前查询的页数
            /// </summary>
            public long current_page { get; set; }
            /// <summary>
            /// 查询的图片类型: 目前分为: standard(标准图像) banner(效果图) design(详情页面设计)	
            /// </summary>
            public string location_type { get; set; }
            /// <summary>
            /// Page size used for this query.
            /// </summary>
            public long page_size { get; set; }

        }

        /// <summary>
        /// One image in the bank.
        /// </summary>
        public class ImageInfo
        {
            /// <summary>
            /// 创建时间
            /// </summary>
            public string gmt_create { get; set; }
            /// <summary>
            /// 分组id
            /// </summary>
            public string group_id { get; set; }
            /// <summary>
            /// 图片id
            /// </summary>
            public long iid { get; set; }
            /// <summary>
            /// 图片宽度
            /// </summary>
            public long width { get; set; }
            /// <summary>
            /// 展示名
            /// </summary>
            public string display_name { get; set; }
            /// <summary>
            /// 更新时间
            /// </summary>
            public string gmt_modified { get; set; }
            /// <summary>
            /// 引用次数
            /// </summary>
            public long reference_count { get; set; }
            /// <summary>
            /// 文件大小
            /// </summary>
            public long file_size { get; set; }
            /// <summary>
            /// 图片url
            /// </summary>
            public string url { get; set; }
            /// <summary>
            /// 图片高度
            /// </summary>
            public long height { get; set; }
            /// <summary>
            /// 图片状态
            /// </summary>
            public string status { get; set; }

        }

}
}
