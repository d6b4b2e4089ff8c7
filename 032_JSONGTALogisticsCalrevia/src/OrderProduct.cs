using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.Calrevia
{
    /// <summary>
    /// One goods line as it is declared: customs titles, quantity and unit, value and weight of one piece,
    /// customs code, SKU with its properties, remark.
    /// </summary>
    public class OrderProduct : NotifyPropertyBase
    {
        public OrderProduct(LogisticsProduct2 product)
        {
            CustomsTitleCn = product.TradeNameCn;
            CustomsTitleEn = product.TradeNameEn;
            Quantity = product.Quantity;
            Unit = product.Unit;
            DeclareValue = product.DeclareValue ?? product.UnitPrice;
            Weight = product.DeclareWeight ?? 0;
            HsCode = product.HsCode;
            Sku = product.SkuCode;
            SkuProperties = product.SkuProperties;
            Remark = product.Remark;
        }

        string customsTitleEn;
        public string CustomsTitleEn
        {
            get { return customsTitleEn; }
            set { customsTitleEn = value; OnPropertyChanged(nameof(CustomsTitleEn)); }
        }

        public string CustomsTitleCn { get; set; }

        int quantity;
        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; OnPropertyChanged(nameof(Quantity)); }
        }

        public string Unit { get; set; }

        /// <summary>The value declared for one piece.</summary>
        public double DeclareValue { get; set; }

        /// <summary>The weight of one piece, in kilograms.</summary>
        public double Weight { get; set; }

        public string HsCode { get; set; }

        public string Sku { get; set; }

        public string SkuProperties { get; set; }

        string remark;
        public string Remark
        {
            get { return remark; }
            set { remark = value; OnPropertyChanged(nameof(Remark)); }
        }
    }
}
