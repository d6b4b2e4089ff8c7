using System;
using System.Collections.Generic;

namespace GTA.Collect.Model.Paging
{
    /// <summary>
    /// 分页列表
    /// </summary>
    public class PageList<T> : Paging
    {
        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            // Rounds up. With a page size of 100, 101 records give 2 pages and 0 records give 0.
            // PageSize is never 0 because its setter clamps it.
            get { return int.Parse(Math.Ceiling((decimal)TotalCount / this.PageSize).ToString()); }
        }

        /// <summary>
        /// 总记录数
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// 分页数据
        /// </summary>
        public List<T> Data { get; set; }
    }
}
