namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A product in the product library (PMS), in a form shared by all shop types.
    /// </summary>
    public class PMSProduct
    {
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

        public string Expand7 { get; set; }
    }
}
