namespace MS.Jumia.Sdk.Response
{
    /// <summary>
    /// One product of GetProducts. Numbers and dates come as text; ProductData and Images stay
    /// raw JSON, since Images holds one URL or a list of them.
    /// </summary>
    public class Product
    {
        public string SellerSku { get; set; }
        public string ShopSku { get; set; }
        public string ParentSku { get; set; }
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string Brand { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public string PrimaryCategory { get; set; }
        public string Variation { get; set; }
        public string Quantity { get; set; }
        public string Available { get; set; }
        public string Price { get; set; }
        public string SalePrice { get; set; }
        public string SaleStartDate { get; set; }
        public string SaleEndDate { get; set; }
        public object ProductData { get; set; }
        public object Images { get; set; }
    }
}
