/*
 * One SKU of a library product: its option values, prices, stock, size and weight, sale window and
 * flags, all plain settable properties with no checks.
 */
using System;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// One SKU of a product in the product library: its options, prices, stock and package.
    /// </summary>
    public class PMSSkuPriceProperty
    {
        /// <summary>
        /// The SKU's option values, each one a PMSProperty.
        /// </summary>
        public PMSProperty[] SkuPropertyList { get; set; }

        public string StoreCode { get; set; }

        public double Price { get; set; }

        public double CostPrice { get; set; }

        /// <summary>
        /// Nullable, so stock can be left unknown, while the prices default to 0.
        /// </summary>
        public int? Stock { get; set; }

        public double ProductLength { get; set; }

        public double ProductWidth { get; set; }

        public double ProductHeight { get; set; }

        public double ProductWeight { get; set; }

        public double MarketPrice { get; set; }

        /// <summary>
        /// A bare number whose unit is given in WeightUnit.
        /// </summary>
        public double Weight { get; set; }

        public string WeightUnit { get; set; }

        /// <summary>SKU pictures, separated by ';'.</summary>
        public string Image { get; set; }

        public string SkuBarcode { get; set; }

        public string ProductContent { get; set; }

        /// <summary>
        /// Both ends are nullable, so a SKU need not carry a sale period.
        /// </summary>
        public DateTime? SaleStartDate { get; set; }

        public DateTime? SaleEndDate { get; set; }

        public bool Active { get; set; }

        public bool IsInstock { get; set; }

        public bool RequiresShipping { get; set; }

        public string InventoryPolicy { get; set; }

        public string Variation { get; set; }

        /// <summary>Per-site prices as JSON.</summary>
        public string VenturesSkuPrice { get; set; }

        public string Expand1 { get; set; }
    }
}
