namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// The customs declaration kept for one SKU (table WishSDeclare).
    /// </summary>
    public class ProductDeclare
    {
        public string SKU { get; set; }

        public double? DeclarePrice { get; set; }

        public double? DeclareWeight { get; set; }

        public double? DeclareCost { get; set; }

        public string DeclareTradeName { get; set; }

        public string DeclareTradeNameCN { get; set; }

        public string DeclareRemark { get; set; }
    }
}
