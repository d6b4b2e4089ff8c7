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
    }
}
