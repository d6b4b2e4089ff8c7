/*
 * Builds PageList results from a Paging request and turns the page number into a 1-based,
 * inclusive row range for queries.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.Paging
{
    /// <summary>
    /// 分页扩展
    /// </summary>
    public static class PaginExtention
    {
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagin"></param>
        /// <param name="data"></param>
        /// <param name="totalCount"></param>
        /// <returns></returns>
        public static PageList<T> ToPageList<T>(this Paging pagin, List<T> data, int totalCount)
        {
            // PageIndex and PageSize go through the Paging setters again, so the same clamping
            // applies.
            return new PageList<T>
            {
                PageIndex = pagin.PageIndex,
                PageSize = pagin.PageSize,
                Data = data,
                TotalCount = totalCount
            };
        }
        /// <summary>
        /// 转为分页列表
        /// </summary>
        /// <param name="pagin"></param>
        /// <returns></returns>
        public static PageList<T> ToPageList<T>(this Paging pagin)
        {
            // This overload leaves Data null and TotalCount 0 for the caller to fill later.
            return new PageList<T>
            {
                PageIndex = pagin.PageIndex,
                PageSize = pagin.PageSize
            };
        }
        /// <summary>
        /// 获取页码范围
        /// </summary>
        /// <param name="pagin"></param>
        /// <returns></returns>
        public static PageRange GetPageRange(this Paging pagin)
        {
            int start = 1;
            if (pagin.PageIndex > 0)
            {
                // PageIndex 3 with PageSize 100 gives Start 201 and End 300, both inclusive.
                start = ((pagin.PageIndex - 1) * pagin.PageSize) + 1;
            }

            return new PageRange
            {
                Start = start,
                End = pagin.PageIndex * pagin.PageSize
            };
        }
    }
}
