/*
 * Paging counters of a list response; the counts and current page are long, while page_size is
 * int.
 */
namespace MS.Miravia.SDK.Model
{
    public class MiraviaPageInfo
    {
        /// <summary>
        /// total_page_count
        /// </summary>
        public long total_page_count { get; set; }
        public int page_size { get; set; }
        public long current_page { get; set; }
        public long total_count { get; set; }
    }
}
