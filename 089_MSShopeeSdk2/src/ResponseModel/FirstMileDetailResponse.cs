/*
 * A first-mile shipment with its tracking number, method, channel and status, plus the orders it
 * carries and a more flag with next_cursor.
 */
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class FirstMileDetailResponse
    {
        public string first_mile_tracking_number { get; set; }
        public string shipment_method { get; set; }
        public int logistics_channel_id { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Nullable, so a missing or null declare date stays null instead of failing.
        /// </summary>
        public DateTime? declare_date { get; set; }
        public List<Order_list> order_list { get; set; }
        public bool more { get; set; }
        public string next_cursor { get; set; }
    }
    public class Order_list
    {
        public string order_sn { get; set; }
        public string package_number { get; set; }
        public string sls_tracking_number { get; set; }
        public bool pick_up_done { get; set; }
        public bool arrived_transit_warehouse { get; set; }
    }
}
