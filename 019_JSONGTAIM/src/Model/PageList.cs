using System.Collections.Generic;

namespace JSON.GTA.IM.Model
{
    public class PageList<T>
    {
        /// <summary>
        /// One page of rows. With TotalCount 2500 and PageSize 1000 there are 3 pages, the last
        /// holding 500.
        /// </summary>
        public List<T> Data { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// 分页大小
        /// </summary>
        public int PageSize { get; set; }
    }
}
