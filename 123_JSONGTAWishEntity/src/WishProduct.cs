using System;
using System.Collections.Generic;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A Wish listing kept locally (table WishProduct) with its variants; ProductSeqID is the local row id.
    /// </summary>
    public class WishProduct : IPlatformProduct
    {
        public ShopType FromShopType => ShopType.Wish;

        /// <summary>The listing's name, under the name the product library reads.</summary>
        public string Subject { get { return Name; } set { Name = value; } }

        public int ShopId { get; set; }

        public object Source { get; set; }

        /// <summary>How often the product was moved to other shops, and whether it was.</summary>
        public int? MutualCount { get; set; }

        public bool IsImport { get; set; }

        public long ProductSeqID { get; set; }

        public string ProductID { get; set; }

        public string ProductIdentity { get; set; }

        /// <summary>
        /// Null for a product not bound to a shop.
        /// </summary>
        public WishShop Shop { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ParentSku { get; set; }

        public int NumSold { get; set; }

        public int NumSaves { get; set; }

        public string Tags { get; set; }

        public string Brand { get; set; }

        public WishProductImage MainImage { get; set; }

        public WishProductImage[] ExtraImage { get; set; }

        public WSProductLocalStatus ProductLocaStatus { get; set; }

        public bool IsEnable { get; set; }

        public DateTime LocaUpdateTime { get; set; }

        public string ProductErrorMessage { get; set; }

        public ReviewStatusEnum ReviewStatus { get; set; }

        public long? MaxQuantity { get; set; }

        public string Category { get; set; }

        public long CategoryId { get; set; }

        public string CategoryName { get; set; }

        public WishAttribute[] Attributes { get; set; }

        public string Unit { get; set; }

        public int ReferenceValue { get; set; }

        public bool IsEnabledUnit { get; set; }

        public bool IsPromoted { get; set; }

        public Video VideoUrl { get; set; }

        public ProductConditionEnum Condition { get; set; }

        public List<DefaultShippingPrices> DefaultShippingPrices { get; set; }

        public double Msrp { get; set; }

        public List<FirstMileShippingRes> FirstMileShippingRes { get; set; }

        public WarehouseToShipping[] WarehouseToShippings { get; set; }

        public string Currency { get; set; }

        public bool IsShowShipping { get; set; }

        public WishProductVariants[] Variants { get; set; } = new WishProductVariants[0];
    }
}
