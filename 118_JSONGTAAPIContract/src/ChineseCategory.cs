namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A marketplace category name and its Chinese name, as the product service translates it.
    /// </summary>
    public class ChineseCategory
    {
        /// <summary>
        /// The category's name on the marketplace.
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// The site whose language CategoryName is in.
        /// </summary>
        public ShopSite Language { get; set; }

        /// <summary>
        /// The Chinese name.
        /// </summary>
        public string CategoryCnName { get; set; }
    }
}
