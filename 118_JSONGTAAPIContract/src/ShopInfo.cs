namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A shop as the account server lists it, with whether the account bought the service for it.
    /// </summary>
    public class ShopInfo
    {
        public string Identity { get; set; }

        public bool IsPurchase { get; set; }

        /// <summary>A platform offered as a move target, its place in the list and whether it is picked.</summary>
        public ShopType ShopType { get; set; }

        public int Id { get; set; }

        public bool IsSelect { get; set; }

        /// <summary>The order the move targets are listed in, under their shop types' names.</summary>
        public enum ShopSorting
        {
            AliExpress,
            Choice,
            Shopee,
            Lazada,
            Arise,
            Shopify,
            Shopyy,
            Jumia
        }
    }
}
