/*
 * Paging contract with unsigned offset and page-size properties, named like the snake_case keys
 * sent by the order queries.
 */
namespace MS.Shopee.Sdk.Request
{
    public interface IPageRequest
    {
        uint pagination_entries_per_page { get; set; }
        uint pagination_offset { get; set; }
    }
}
