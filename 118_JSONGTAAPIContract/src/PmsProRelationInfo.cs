using System;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A product moved from one shop to another, as the PMS relation service records it.
    /// </summary>
    public class PmsProRelationInfo
    {
        public string Title { get; set; }

        public int RelationCount { get; set; }

        public RelationProduct FromProduct { get; set; }

        public RelationProduct TargetProduct { get; set; }
    }

    /// <summary>
    /// One side of a product move: the shop and the product's identity there.
    /// </summary>
    public class RelationProduct
    {
        public RelationProduct(long shopId, ShopType shopType, string productIdentity)
        {
            ShopId = shopId;
            ShopType = shopType;
            ProductIdentity = productIdentity;
        }

        public long ShopId { get; set; }

        public ShopType ShopType { get; set; }

        public string ProductIdentity { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
