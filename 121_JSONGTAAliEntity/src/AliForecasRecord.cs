using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A record of a category forecast for a package.
    /// </summary>
    public class AliForecasRecord
    {
        public string ErrorMessage { get; set; }

        /// <summary>
        /// ForecasStatus reads as the enum's zero value and ForecasTime as DateTime.MinValue until
        /// they are set.
        /// </summary>
        public ForecasStatusEnum ForecasStatus { get; set; }

        public DateTime ForecasTime { get; set; }

        public int LogisticsAccountId { get; set; }

        public string OrderId { get; set; }

        public string PacketId { get; set; }

        public int SeqId { get; set; }

        public int ShopId { get; set; }

        public string SourceLogisticsServiceName { get; set; }

        public string TargeCountry { get; set; }

        public string TargeLogisticsComplany { get; set; }

        public string TargeLogisticsComplanyCode { get; set; }

        public string Tracking { get; set; }
    }
}
