using System;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// One move of a library product to a shop, as the PMS relation service records it.
    /// </summary>
    public class PMSProductImportShopInfo
    {
        public long ShopId { get; set; }

        public string ShopName { get; set; }

        public ShopType ShopType { get; set; }

        public string ProductIdentity { get; set; }

        public DateTime ImportTime { get; set; }
    }
}
