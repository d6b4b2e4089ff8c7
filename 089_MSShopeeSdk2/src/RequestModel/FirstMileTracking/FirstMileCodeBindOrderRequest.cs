/*
 * Binds a list of orders to one first-mile tracking number and adds the shipment method, region,
 * logistics channel and parcel size.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.FirstMileTracking
{
    public class FirstMileCodeBindOrderRequest
    {
        public List<OrderInfo> order_list { get; set; }
        public string first_mile_tracking_number { get; set; }
        public string shipment_method { get; set; }
        public string region { get; set; }
        /// <summary>
        /// Declared uint, so it can't hold a negative value; its range is 0 to 4294967295.
        /// </summary>
        public uint logistics_channel_id { get; set; }
        /// <summary>
        /// The size and weight fields are floats, which hold about seven significant digits.
        /// </summary>
        public float volume { get; set; }
        public float weight { get; set; }
        public float width { get; set; }
        public float length { get; set; }
        public float height { get; set; }

        public class OrderInfo
        {
            public string order_sn { get; set; }
        }
    }
}
