/*
 * Paging fields shared by list requests: page size and offset, both unsigned so neither can be
 * negative.
 */
using MS.Shopee.Sdk.Request;

namespace MS.Shopee.Sdk.Request
{
    public class PageRequest : IPageRequest
    {
        /// <summary>
        /// 每页数量
        /// </summary>
        public uint pagination_entries_per_page { get; set; }
        /// <summary>
        /// 每页偏移量
        /// </summary>
        public uint pagination_offset { get; set; }
    }
}
