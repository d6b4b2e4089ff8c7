/*
 * Paging criteria for queries, with an optional StartId to begin from.
 */
namespace JSON.GTA.IM.Model
{
    public class QueryInfo
    {
        public QueryInfo()
        {
            // The setter is private, so every instance keeps a page size of 1000.
            PageSize = 1000;
        }

        /// <summary>
        /// 分页大小
        /// </summary>
        public int PageSize { get; private set; }

        /// <summary>
        /// 当前页码
        /// </summary>
        public int CurrentPage { get; set; }

        public long? StartId { get; set; }
    }
}
