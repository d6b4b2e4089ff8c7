namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// One SKU of a product in the product library: its options, prices, stock and package.
    /// </summary>
    public class PMSSkuPriceProperty
    {
        public PMSProperty[] SkuPropertyList { get; set; }

        public string StoreCode { get; set; }

        public double Price { get; set; }

        public double CostPrice { get; set; }

        public int? Stock { get; set; }

        public double ProductLength { get; set; }

        public double ProductWidth { get; set; }

        public double ProductHeight { get; set; }

        public double ProductWeight { get; set; }
    }
}
