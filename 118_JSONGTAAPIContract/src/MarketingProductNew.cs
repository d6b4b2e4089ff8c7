namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A product shown in a marketing module: title, picture, list price, discount price and percent off.
    /// </summary>
    public class MarketingProductNew
    {
        public long ProductID { get; set; }

        public string Title { get; set; }

        public string ImageUrl { get; set; }

        public string CategoryName { get; set; }

        public double Price { get; set; }

        public double? DiscountPrice { get; set; }

        public int Discount { get; set; }
    }
}
