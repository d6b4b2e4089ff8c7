using System.Collections.Generic;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A product in the product library (PMS), in a form shared by all shop types.
    /// </summary>
    public class PMSProduct : IPlatformProduct
    {
        public PMSProduct()
        {
        }

        public PMSProduct(string productIdentity, string subject)
        {
            ProductIdentity = productIdentity;
            Subject = subject;
        }

        /// <summary>A library product converts through the PMS provider.</summary>
        public ShopType FromShopType => ShopType.PMS;

        public string ProductIdentity { get; set; }

        public int ShopId { get; set; }

        public int LocalId { get; set; }

        public string OnlineProductId { get; set; }

        public string Brand { get; set; }

        public string Model { get; set; }

        public string Sku { get; set; }

        public object Source { get; set; }

        public string CategoryNameCn { get; set; }

        public int? Stock { get; set; }

        public double? CostPrice { get; set; }

        public double? MarketPrice { get; set; }

        public int DeliverTime { get; set; }

        public string ProductUnit { get; set; }

        public string Image { get; set; }

        /// <summary>How often the product was moved to other shops, and whether it was.</summary>
        public int? MutualCount { get; set; }

        public bool IsImport { get; set; }

        /// <summary>The shops the product was moved to (PMS relation service).</summary>
        public List<PMSProductImportShopInfo> ImportShopInfos { get; set; }

        /// <summary>The move record's caption in the product list.</summary>
        public string ImportState => ImportShopInfos == null || ImportShopInfos.Count == 0 ? "未导入" : "已导入" + ImportShopInfos.Count + "个店铺";

        /// <summary>The first picture, for the product list.</summary>
        public string ImageUrl => Images != null && Images.Length > 0 ? Images[0] : Image;
        public ShopType ImportSoure { get; set; }

        public string Subject { get; set; }

        public string Detail { get; set; }

        public string[] Images { get; set; }

        public string CategoryId { get; set; }

        public string CategoryNameEn { get; set; }

        public string Currency { get; set; }

        public double? Price { get; set; }

        public double PackageLength { get; set; }

        public double PackageWidth { get; set; }

        public double PackageHeight { get; set; }

        public double PackageWeight { get; set; }

        public PMSProperty[] CagegoryProperty { get; set; }

        public PMSSkuPriceProperty[] PriceSkuList { get; set; }

        public string Expand1 { get; set; }

        public string Expand2 { get; set; }

        public string Expand3 { get; set; }

        public string Expand4 { get; set; }

        public string Expand5 { get; set; }

        public string Expand6 { get; set; }

        public string Expand7 { get; set; }

        public string Expand8 { get; set; }

        public string Expand9 { get; set; }

        public string Expand10 { get; set; }
    }
}
