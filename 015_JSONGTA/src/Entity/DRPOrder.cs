using System;
using System.Collections.Generic;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A shop order handed to the DRP platform to ship (FindProducts.AddOrder).
    /// </summary>
    public class DRPOrder
    {
        /// <summary>
        /// The shop's order number; the platform reports it back as OriginalNo.
        /// </summary>
        public string OrderNumber { get; set; }

        public decimal TotalAmount { get; set; }

        public DateTime OrderDate { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public string CurrencyCode { get; set; }

        public decimal Rate { get; set; }

        public ShopType PlatformType { get; set; }

        public string EShopIdentity { get; set; }

        public string Contact { get; set; }

        public string CountryCode { get; set; }

        public string StateProvince { get; set; }

        public string City { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string ZipPostalCode { get; set; }

        public string MobilePhone { get; set; }

        public string Tel { get; set; }

        /// <summary>
        /// The order's lines, by the platform's SKU code.
        /// </summary>
        public List<DRPOrderDetail> SODtls { get; set; }
    }

    public class DRPOrderDetail
    {
        public string SkuCode { get; set; }

        public int Quantity { get; set; }
    }
}
