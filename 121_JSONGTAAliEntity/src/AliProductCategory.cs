using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 平台商品类目（树的一个节点）。Names 按语言代码存类目名称，如 {"zh":"手机","en":"Phones"}。
    /// </summary>
    public class AliProductCategory
    {
        public long ID { get; set; }

        public long ParentCategoryId { get; set; }

        public int Level { get; set; }

        public bool Isleaf { get; set; }

        public string Features { get; set; }

        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        public AliProductCategory[] ChildCategories { get; set; }

        /// <summary>
        /// The category's place among its siblings.
        /// </summary>
        public long OrderNum { get; set; }

        /// <summary>
        /// The language the names were read in.
        /// </summary>
        public LanguageSwitcher Language { get; set; }

        /// <summary>
        /// The names of a category the category list does not hold.
        /// </summary>
        public static Dictionary<string, string> UnkownNames => new Dictionary<string, string> { { "zh", "未知类目" }, { "en", "Unknown category" } };

        public string DisplayName => CnName ?? EnName;

        /// <summary>
        /// Two entries are the same category when their ids are equal.
        /// </summary>
        public static bool Compare(AliProductCategory x, AliProductCategory y)
        {
            return x?.ID == y?.ID;
        }

        public string CnName => Name("zh");

        public string EnName => Name("en");

        private string Name(string lang)
        {
            string name = null;
            Names?.TryGetValue(lang, out name);
            return name;
        }
    }
}
