/*
 * Records one operation on an order: which order, when it happened, what kind of operation and a
 * free-text detail.
 */
using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A record of an operation on an order.
    /// </summary>
    public class OperatingRecordClass
    {
        /// <summary>
        /// Leaves OrderID at 0, OperatingDatetime at DateTime.MinValue and OperatingFunction at
        /// None until the setters fill them.
        /// </summary>
        public OperatingRecordClass()
        {
        }

        public OperatingRecordClass(long orderId, DateTime operatingDatetime, OperatingRecordEnum operatingFunction, string operationDetails)
        {
            OrderID = orderId;
            OperatingDatetime = operatingDatetime;
            OperatingFunction = operatingFunction;
            OperationDetails = operationDetails;
        }

        public DateTime OperatingDatetime { get; set; }

        public OperatingRecordEnum OperatingFunction { get; set; }

        public string OperationDetails { get; set; }

        public long OrderID { get; set; }
    }
}
