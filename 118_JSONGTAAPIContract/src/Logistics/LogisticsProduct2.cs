/*
 * One order line handed to a carrier plug-in: the listed product, its SKU, quantity and price, and
 * the data declared for customs.
 */
namespace JSON.GTA.Logistics
{
    /// <summary>
    /// One product line of an order with what is declared for customs.
    /// </summary>
    public class LogisticsProduct2
    {
        public string OrderId { get; set; }

        public string ProductId { get; set; }

        public string Title { get; set; }

        public string SkuCode { get; set; }

        public string SkuProperties { get; set; }

        public string ProductUrl { get; set; }

        public string ImageUri { get; set; }

        public int Quantity { get; set; }

        public string Unit { get; set; }

        public double UnitPrice { get; set; }

        public string TradeNameCn { get; set; }

        public string TradeNameEn { get; set; }

        public string HsCode { get; set; }

        /// <summary>
        /// Nullable, so a line can leave its declared value and weight unset, while the order's own
        /// DeclareValue and DeclareWeight are plain doubles.
        /// </summary>
        public double? DeclareValue { get; set; }

        public double? DeclareWeight { get; set; }

        public string Remark { get; set; }
    }
}
