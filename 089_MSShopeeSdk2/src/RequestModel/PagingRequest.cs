/*
 * Three paging shapes that other requests derive from: a string cursor, an int offset and a page
 * number, each with page_size. All values are 0 or null until set.
 */
namespace MS.Shopee.Sdk2.RequestModel
{
    public class CursorRequest
    {
        public int page_size { get; set; }
        public string cursor { get; set; }
    }
    public class OffsetRequest
    {
        public int offset { get; set; }
        public int page_size { get; set; }
    }
    public class PageNoRequest
    {
        public int page_no { get; set; }
        public int page_size { get; set; }
    }
}
