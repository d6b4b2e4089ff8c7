/*
 * Holds one CaiNiao handover receipt: how it is picked up, its tracking numbers, estimated and
 * actual price and weight, pickup and return addresses, its big-bag state and its packages.
 */
using System;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A CaiNiao handover receipt with its packages.
    /// </summary>
    public class AliReceiptRecord
    {
        public AppointmentType AppointmentType { get; set; }

        public DateTime CreateTime { get; set; }

        public string DomesticTrackingNo { get; set; }

        public double EstimatePrice { get; set; }

        public double EstimateWeight { get; set; }

        public CaiNiaoHandoverData HandoverData { get; set; }

        public int Id { get; set; }

        public DateTime LanShouTime { get; set; }

        public int Number { get; set; }

        public int PackageCount { get; set; }

        public PackageRecord[] PackageRecords { get; set; }

        public Address PickupAddress { get; set; }

        /// <summary>
        /// The actual price and weight sit beside the estimates and are not derived from them.
        /// </summary>
        public double PracticalPrice { get; set; }

        public double PracticalWeight { get; set; }

        public int Quantity { get; set; }

        public Address ReturnAddress { get; set; }

        public CaiNiaoHandoverBigPackState State { get; set; }

        public string TrackingNumber { get; set; }

        public WlbDomesticLogistics WlbDomesticLogistic { get; set; }

        /// <summary>
        /// Left out of JSON, so a record read back from JSON has a null shop until the caller sets
        /// it again.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }
    }
}
