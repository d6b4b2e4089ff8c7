namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A product category of the shop's category tree.
    /// </summary>
    public class TikTokCategoryInfo
    {
        public string Id { get; set; }

        public string ParentId { get; set; }

        public string DisplayName { get; set; }

        public bool IsLeaf { get; set; }

        /// <summary>
        /// The sub-categories in the category tree; null for a leaf.
        /// </summary>
        public TikTokCategoryInfo[] ChildCategories { get; set; }

        /// <summary>
        /// Two entries are the same category when their ids match.
        /// </summary>
        public static bool Compare(TikTokCategoryInfo x, TikTokCategoryInfo y)
        {
            return x.Id == y.Id;
        }
    }
}
