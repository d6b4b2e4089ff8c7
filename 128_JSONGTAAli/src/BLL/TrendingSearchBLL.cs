using System.Collections.Generic;

namespace JSON.GTA.Ali.BLL
{
    /// <summary>
    /// The trending (hot) and soaring search keywords of a category, offered when a title is written.
    /// No file of the program names where the platform serves them, so a category has none.
    /// </summary>
    public class TrendingSearchBLL
    {
        public static TrendingSearchBLL CreateInstance()
        {
            return new TrendingSearchBLL();
        }

        public List<HotWords> GetHotWords(long categoryId)
        {
            return new List<HotWords>();
        }

        public List<SoarWords> GetSoarWords(long categoryId)
        {
            return new List<SoarWords>();
        }
    }

    /// <summary>
    /// A keyword buyers search for often, with its search count; Color is the level the editor shows it in.
    /// </summary>
    public class HotWords
    {
        public string Keyword { get; set; }

        public long SearchCnt { get; set; }

        /// <summary>EN for an English keyword.</summary>
        public string Languages { get; set; }

        public int Color { get; set; }
    }

    /// <summary>
    /// A keyword whose searches are rising fast.
    /// </summary>
    public class SoarWords : HotWords
    {
    }
}
