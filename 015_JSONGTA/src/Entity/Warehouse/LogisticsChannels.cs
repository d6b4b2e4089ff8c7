/*
 * Plain data holder for one logistics channel offered for a package, pairing channel, rule and
 * carrier identifiers with an estimated freight and a weight.
 */
namespace JSON.GTA.Entity.Warehouse
{
    public class LogisticsChannels
    {
        public string PackageId { get; set; }

        public string LogisticsChannelName { get; set; }

        public int LogisticsChannelId { get; set; }

        public int RuleId { get; set; }

        public string FileName { get; set; }

        public double EstimateFreight { get; set; }

        public int Weights { get; set; }

        public int LogisticsCompanyId { get; set; }

        public string SmtLogisticsServiceId { get; set; }
    }
}
