/*
 * Holds one page of a paged query, set once at construction; the page count rounds
 * TotalCount/PageSize up, so 45 items at 20 per page give 3 pages, and a zero page size gives 0.
 */
using System;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// 分页查询的一页结果
    /// </summary>
    public class ListResult<T>
    {
        public ListResult(T[] items, int pageIndex, int pageSize, int totalCount)
        {
            Items = items;
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalCount = totalCount;
        }

        public T[] Items { get; private set; }

        public int PageIndex { get; private set; }

        public int PageSize { get; private set; }

        public int TotalCount { get; private set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount => PageSize > 0 ? (int)Math.Ceiling(TotalCount / (double)PageSize) : 0;
    }
}
