using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.BLL
{
    /// <summary>
    /// The trending (hot) and soaring search keywords of a category, offered when a title is written.
    /// No file of the program names where the platform serves them: they are read from the file
    /// TrendingSearch.json in the settings folder, {"categoryId": {"HotWords": [...], "SoarWords": [...]}},
    /// and a category the file does not list has none.
    /// </summary>
    public class TrendingSearchBLL
    {
        public static TrendingSearchBLL CreateInstance()
        {
            return new TrendingSearchBLL();
        }

        public List<HotWords> GetHotWords(long categoryId)
        {
            return Read(categoryId)?.HotWords ?? new List<HotWords>();
        }

        public List<SoarWords> GetSoarWords(long categoryId)
        {
            return Read(categoryId)?.SoarWords ?? new List<SoarWords>();
        }

        private static CategoryWords Read(long categoryId)
        {
            var path = Path.Combine(AppUtility.SettingsPath ?? string.Empty, "TrendingSearch.json");
            if (!File.Exists(path)) return null;
            var all = JsonConvert.DeserializeObject<Dictionary<long, CategoryWords>>(File.ReadAllText(path));
            return all != null && all.TryGetValue(categoryId, out var words) ? words : null;
        }

        private class CategoryWords
        {
            public List<HotWords> HotWords { get; set; }

            public List<SoarWords> SoarWords { get; set; }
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
