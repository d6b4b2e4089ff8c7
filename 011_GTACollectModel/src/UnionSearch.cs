using System;

namespace GTA.Collect.Model
{
    /// <summary>
    /// pageNo and pageSize are plain ints with no clamping, unlike Paging, so callers must supply
    /// valid values.
    /// </summary>
    public class UnionSearch
    {

        /// <summary>
        /// 搜索分类
        /// </summary>
        public SearchType Type { get; set; }

        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// 当前页数
        /// </summary>
        public int pageNo { get; set; }

        /// <summary>
        /// 当前页大小
        /// </summary>
        public int pageSize { get; set; }
    }
}
