namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A package the host tracks or prints a label for: the carrier's order id and its numbers.
    /// </summary>
    public class LogisticsPackage
    {
        public string PackageId { get; set; }

        public string PackageCode { get; set; }

        public string PostAccountId { get; set; }

        public string TrackNumber { get; set; }

        public string TrackingNumber { get; set; }

        public string ActualCarrier { get; set; }
    }
}
