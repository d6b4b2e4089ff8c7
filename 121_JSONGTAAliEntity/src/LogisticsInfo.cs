/*
 * Holds one logistics order as settable properties, filled in one step by a constructor that takes
 * every value in the order the properties are declared.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A logistics order of a trade order: its state, shipping way, tracking number, freight, and
    /// the presorting fields its label prints.
    /// </summary>
    public class LogisticsInfo
    {
        /// <summary>
        /// Each argument is copied to its property as given, with no checks, so null strings and
        /// zero ids stay as they are. Several string arguments sit side by side, so swapping two of
        /// them still compiles and silently stores the wrong field.
        /// </summary>
        public LogisticsInfo(long id, long orderId, LogisticsInfoStatus status, string logisticsType, string trackingNumber, string outOrderCode,
            string channelCode, double logisticsFee, long tradeOrderId, bool printPresorting, string presortingCode, string zoningCode, string currency)
        {
            Id = id;
            OrderId = orderId;
            Status = status;
            LogisticsType = logisticsType;
            TrackingNumber = trackingNumber;
            OutOrderCode = outOrderCode;
            ChannelCode = channelCode;
            LogisticsFee = logisticsFee;
            TradeOrderId = tradeOrderId;
            PrintPresorting = printPresorting;
            PresortingCode = presortingCode;
            ZoningCode = zoningCode;
            Currency = currency;
        }

        public long Id { get; set; }

        public long OrderId { get; set; }

        public LogisticsInfoStatus Status { get; set; }

        public string LogisticsType { get; set; }

        public string TrackingNumber { get; set; }

        public string OutOrderCode { get; set; }

        public string ChannelCode { get; set; }

        /// <summary>
        /// A double with its currency kept apart in Currency.
        /// </summary>
        public double LogisticsFee { get; set; }

        public long TradeOrderId { get; set; }

        public bool PrintPresorting { get; set; }

        public string PresortingCode { get; set; }

        public string ZoningCode { get; set; }

        public string Currency { get; set; }
    }
}
