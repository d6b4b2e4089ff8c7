/*
 * Data holder for one shipped package: its identifiers, carrier and post-account details, weight
 * and remarks, and the products inside it, each with its own shipping-notice outcome.
 */
namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// A shipment package of an invoice, with its tracking and post-account details.
    /// </summary>
    public class DHPackage
    {
        public long PackageId { get; set; }

        public string TrackingNumber { get; set; }

        public string ShippingType { get; set; }

        public string LogisitcsCompany { get; set; }

        public string ShippingRemark { get; set; }

        /// <summary>
        /// Null when no gross weight is known; unlike DeliveryCount it has no zero default.
        /// </summary>
        public double? GrossWeight { get; set; }

        public string LocalRemark { get; set; }

        public string PostAccountId { get; set; }

        public string PostAccountName { get; set; }

        public string PostAccountAddress { get; set; }

        public string ReturnPostOffice { get; set; }

        public int DeliveryCount { get; set; }

        /// <summary>
        /// Null unless assigned, since no empty array is given.
        /// </summary>
        public DHPackageProduct[] Products { get; set; }
    }
}
