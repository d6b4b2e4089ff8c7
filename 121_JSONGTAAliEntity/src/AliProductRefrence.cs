/*
 * Holds a product's declaration, cost and goods-kind data. Copy overwrites one instance with
 * another's values by reflection over its public properties.
 */
using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product's reference data: declaration, cost and goods kinds.
    /// </summary>
    public class AliProductRefrence
    {
        /// <summary>
        /// Takes every value of the other reference data.
        /// </summary>
        public void Copy(AliProductRefrence other)
        {
            // A null source leaves every value untouched.
            if (other == null)
                return;
            // Reads each public property of the other instance and writes it here. A property
            // added to the class is therefore copied without changing this method.
            foreach (var property in typeof(AliProductRefrence).GetProperties())
                property.SetValue(this, property.GetValue(other));
        }

        public bool ContainsSpecialGoods { get; set; }

        public decimal CostPrice { get; set; }

        public double? DeclarePrice { get; set; }

        public double? DeclareWeight { get; set; }

        public string HsCode { get; set; }

        public bool IsBattery { get; set; }

        public bool IsBreakable { get; set; }

        public bool IsLiquid { get; set; }

        public bool IsPureBattery { get; set; }

        public string Remark { get; set; }

        public string TradeName { get; set; }

        public string TradeNameCN { get; set; }

        public DateTime? UpdateTime { get; set; }
    }
}
