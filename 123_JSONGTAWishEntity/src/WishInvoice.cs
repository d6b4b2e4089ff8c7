/*
 * Data holder for one Wish invoice. It holds the shop, the orders shipped together, the local tab
 * and marks, whether the delivery addresses agree, and the package's tracking, post-account and
 * error details.
 */
using JSON.GTA.API.Contract;
using System;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A Wish invoice: the orders shipped together in one package, addressed by the local InvoiceSeqID.
    /// </summary>
    public class WishInvoice
    {
        public long InvoiceSeqID { get; set; }

        public WishShop Shop { get; set; }

        /// <summary>
        /// Starts as an empty array, so a new invoice can be enumerated without a null check unless
        /// something sets it to null.
        /// </summary>
        public WishOrder[] Orders { get; set; } = new WishOrder[0];

        public WishOrderLocalStatus LocalState { get; set; }

        public MarkCollection Marks { get; set; }

        public DateTime LocalUpdateTime { get; set; }

        public DateTime OrderTime { get; set; }

        public AddressIsConsistentEunm ShippingIsConsistent { get; set; }

        public string ShippingProvider { get; set; }

        public string TrackingNumber { get; set; }

        public string ShipNote { get; set; }

        /// <summary>
        /// Reads 0 when no weight was set, because the field is not nullable.
        /// </summary>
        public double Weight { get; set; }

        public string ShippingError { get; set; }

        public string PostAccountId { get; set; }

        public string PostAccountName { get; set; }

        public string PostAccountAddress { get; set; }

        public string ReturnPostOffice { get; set; }

        public string LogisticsCompany { get; set; }

        /// <summary>
        /// Reads 0 until a value is set.
        /// </summary>
        public int DeliveryCount { get; set; }

        public string LastMessage { get; set; }
    }
}
