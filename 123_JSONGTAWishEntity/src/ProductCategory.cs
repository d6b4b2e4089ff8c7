namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A Wish product category; Child holds the level below.
    /// </summary>
    public class ProductCategory
    {
        public long CategoryId { get; set; }

        public long ParentId { get; set; }

        public string CategroyName { get; set; }

        public bool IsLeaf { get; set; }

        public ProductCategory[] Child { get; set; }
    }
}
