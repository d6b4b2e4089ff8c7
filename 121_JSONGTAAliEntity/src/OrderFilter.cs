/*
 * Stores one named order filter for a shop type; Sort orders the filters, and OrderFilterItems
 * holds the filter's conditions as one string.
 */
using JSON.GTA.API.Contract;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A saved order filter.
    /// </summary>
    public class OrderFilter
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Sort { get; set; }

        public ShopType ShopType { get; set; }

        public string OrderFilterItems { get; set; }
    }
}
