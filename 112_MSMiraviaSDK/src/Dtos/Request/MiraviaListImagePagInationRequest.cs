namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 分页查询图片信息
    /// </summary>
    public class MiraviaListImagePagInationRequest
    {
        /// <summary>
        /// 根据页码指定返回指定的数据，从1开始
        /// </summary>
        public int current_page { get; set; }

        /// <summary>
        /// 图片分组ID，不传查所有
        /// </summary>
        public string group_id { get; set; }

        /// <summary>
        /// 图片存储位置，不传默认存储在VideoCloud
        /// </summary>
        public string location_type { get; set; }

        /// <summary>
        /// 每页返回多少条数据
        /// </summary>
        public int page_size { get; set; }
    }
}
