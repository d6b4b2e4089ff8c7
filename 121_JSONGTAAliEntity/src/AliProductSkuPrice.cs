/*
 * Holds one SKU's price, discount price, stock and code beside the read-only list of sale-property
 * values that identify it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A SKU of a product: its properties, price, discount price, stock and code.
    /// </summary>
    public class AliProductSkuPrice
    {
        /// <summary>
        /// Leaves SkuPropertyList null until it is set.
        /// </summary>
        public AliProductSkuPrice()
        {
        }

        public AliProductSkuPrice(IList<AliProductSkuProperty> skuPropertyList)
        {
            // A null list becomes an empty collection; a given list is wrapped, not copied, so
            // later changes to it show through.
            SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuPropertyList ?? new List<AliProductSkuProperty>());
        }

        public long IpmSkuStock { get; set; }

        public string SkuCode { get; set; }

        public double SkuDiscountPrice { get; set; }

        public double SkuPrice { get; set; }

        public ReadOnlyCollection<AliProductSkuProperty> SkuPropertyList { get; set; }
    }
}
