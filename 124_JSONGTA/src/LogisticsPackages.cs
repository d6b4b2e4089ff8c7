using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Logistics;

namespace JSON.GTA
{
    /// <summary>
    /// The package the Logistics window hands to a carrier plug-in's tracking and labels, with the numbers
    /// the plug-ins read: those the carrier's waybill returned for an order submitted in this run, else the
    /// number the seller entered.
    /// </summary>
    public static class LogisticsPackages
    {
        private static readonly List<LogisticsOrder2> submitted = new List<LogisticsOrder2>();

        /// <summary>
        /// Keeps the orders a carrier's order window answered (their NewLogistics).
        /// </summary>
        public static void Keep(IEnumerable<LogisticsOrder2> orders)
        {
            submitted.AddRange(orders.Where(o => o.NewLogistics != null));
        }

        /// <summary>
        /// The package of the last kept order whose number, or a number its waybill returned, is the code.
        /// </summary>
        public static LogisticsPacket Find(string code)
        {
            var order = submitted.LastOrDefault(o => o.Number == code || new[] { o.NewLogistics.TrackingNumber, o.NewLogistics.PostAccountId, o.NewLogistics.PackageId }.Contains(code));
            if (order == null)
            {
                return new LogisticsPacket { PackageCode = code, PackageId = code, PostAccountId = code, TrackNumber = code, TrackingNumber = code };
            }
            var waybill = order.NewLogistics;
            return new LogisticsPacket
            {
                PackageCode = order.Number,
                PackageId = waybill.PackageId ?? order.Number,
                PostAccountId = waybill.PostAccountId,
                TrackNumber = waybill.TrackingNumber,
                TrackingNumber = waybill.TrackingNumber,
                ActualCarrier = waybill.ActualCarrier,
            };
        }
    }
}
