namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A category of one platform and the category mapped to it on another, as the vendor's product service keeps them.
    /// </summary>
    public class CategoryMap
    {
        public ShopType SourceShopType { get; set; }

        public ShopType TargetShopType { get; set; }

        public string SourceCategory { get; set; }

        public string SourceCategoryID { get; set; }

        public ShopSite SourceOnlineShopSite { get; set; }

        public ShopSite TargetOnlineShopSite { get; set; }

        public string TargetCategory { get; set; }

        public string TargetCategoryID { get; set; }
    }
}
