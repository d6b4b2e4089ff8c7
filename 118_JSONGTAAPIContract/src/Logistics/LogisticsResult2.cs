/*
 * A carrier's answer for one order, built through a constructor where only the tracking number is
 * required and every other field defaults to null; all properties stay settable afterwards.
 */
namespace JSON.GTA.Logistics
{
    /// <summary>
    /// What a carrier answers for a submitted or tracked order: the tracking number, the way and
    /// the carrier's own order fields.
    /// </summary>
    public class LogisticsResult2
    {
        public LogisticsResult2(string trackingNumber, string shippingMethod = null, double? shippingFee = null, double? weight = null,
            string extendedField1 = null, string extendedField2 = null, string extendedField3 = null, string remarks = null,
            string actualCarrier = null, string packageId = null)
        {
            TrackingNumber = trackingNumber;
            ShippingWay = shippingMethod;
            ShippingFee = shippingFee;
            Weight = weight;
            // The three extended fields land in the post account's id, name and address, and
            // remarks becomes ReturnPostOffice, so callers should pass them by these parameter
            // names.
            PostAccountId = extendedField1;
            PostAccountName = extendedField2;
            PostAccountAddress = extendedField3;
            ReturnPostOffice = remarks;
            ActualCarrier = actualCarrier;
            PackageId = packageId;
        }

        public string TrackingNumber { get; set; }

        public string ShippingWay { get; set; }

        /// <summary>
        /// Null means the carrier gave no fee or weight.
        /// </summary>
        public double? ShippingFee { get; set; }

        public double? Weight { get; set; }

        public string PostAccountId { get; set; }

        public string PostAccountName { get; set; }

        public string PostAccountAddress { get; set; }

        public string ReturnPostOffice { get; set; }

        public string ActualCarrier { get; set; }

        public string PackageId { get; set; }
    }
}
