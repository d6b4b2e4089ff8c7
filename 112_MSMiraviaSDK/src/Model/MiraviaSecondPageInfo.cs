/*
 * Another paging shape, using current and total instead of current_page and total_count.
 */
namespace MS.Miravia.SDK.Model
{
    public class MiraviaSecondPageInfo
    {
        public int page_size { get; set; }
        public long current { get; set; }
        public long total { get; set; }
    }
}
