namespace JSON.GTA.API.Contract.Entity.Filter
{
    /// <summary>
    /// The insurance rate of a route (percent of the insured value) with its risk level and the
    /// extra percent for reverse-parcel cover.
    /// </summary>
    public class LogisticsRiskRate
    {
        /// <summary>The destination country the rate applies to.</summary>
        public string CountryCode { get; set; }

        public RiskType Level { get; set; }

        public decimal Rate { get; set; }

        public decimal Kickback { get; set; }
    }
}
