namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A sales attribute (e.g. colour) with the values the SKUs use.
    /// </summary>
    public class TikTokSaleVariant
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public TikTokSaleVariantValue[] Values { get; set; }

        public bool HasImg { get; set; }
    }
}
