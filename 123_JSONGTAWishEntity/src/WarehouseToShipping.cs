using System.Collections.Generic;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// The countries a warehouse ships a product to, with their prices.
    /// </summary>
    public class WarehouseToShipping
    {
        public string WarehouseId { get; set; }

        public List<CountryShipping> ShippingDetails { get; set; }
    }
}
