/*
 * Records one order package handed to a carrier. It holds the order, package and warehouse order
 * ids, the tracking number, the creation time and extra text keyed by SubmitRecordDataEnum.
 */
using System;
using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A record of an order package submitted to a carrier.
    /// </summary>
    public class AliSubmitRecord
    {
        /// <summary>
        /// Leaves every property at its default, so Data stays null until it is set.
        /// </summary>
        public AliSubmitRecord()
        {
        }

        public AliSubmitRecord(long orderId, string packageId, string trackingNumber, Dictionary<SubmitRecordDataEnum, string> data, DateTime createDatetime, long warehouseOrderId)
        {
            OrderID = orderId;
            PackageID = packageId;
            TrackingNumber = trackingNumber;
            // The dictionary is stored as given, so the caller's later changes to it show here.
            Data = data;
            CreateDatetime = createDatetime;
            WarehouseOrderId = warehouseOrderId;
        }

        public DateTime CreateDatetime { get; set; }

        public Dictionary<SubmitRecordDataEnum, string> Data { get; set; }

        public long OrderID { get; set; }

        public string PackageID { get; set; }

        public string TrackingNumber { get; set; }

        public long WarehouseOrderId { get; set; }
    }
}
