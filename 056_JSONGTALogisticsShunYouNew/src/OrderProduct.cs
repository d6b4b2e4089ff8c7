namespace JSON.GTA.Logistics.ShunYouNew
{
    /// <summary>
    /// One goods line of an order as it is declared: editable copies of the host product's values.
    /// </summary>
    public class OrderProduct
    {
        public OrderProduct(LogisticsProduct2 product)
        {
            Sku = product.SkuCode;
            NameEn = product.TradeNameEn;
            NameCn = product.TradeNameCn;
            Quantity = product.Quantity;
            DeclareValue = product.DeclareValue ?? product.UnitPrice;
            Weight = product.DeclareWeight ?? 0;
            HsCode = product.HsCode;
        }

        public string Sku { get; set; }

        public string NameEn { get; set; }

        public string NameCn { get; set; }

        public int Quantity { get; set; }

        /// <summary>The value declared for one piece.</summary>
        public double DeclareValue { get; set; }

        /// <summary>The weight of one piece, in kilograms.</summary>
        public double Weight { get; set; }

        public string HsCode { get; set; }
    }
}
