/*
 * Carries one online logistics order: its order id, channel, fee, tracking number, status and the
 * international logistics and solution codes.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An online logistics order of the shop.
    /// </summary>
    public class OnlineLogisticsInfo
    {
        public long OrderId { get; set; }

        public string ChannelCode { get; set; }

        public double LogisticsFee { get; set; }

        public string LpNumber { get; set; }

        /// <summary>
        /// Left unset it reads UNKNOWN, the enum's zero value.
        /// </summary>
        public OnlineLogisticsInfoStatus LogisticsStatus { get; set; }

        public string InternationallogisticsId { get; set; }

        public string InternationalLogisticsType { get; set; }

        public string SolutionCode { get; set; }
    }
}
