/*
 * Describes shipping one order or package by pickup, dropoff or non-integrated tracking, and also
 * defines the cursor-paged order list request.
 */
namespace MS.Shopee.Sdk2.RequestModel
{
    public class ShipOrderRequest
    {
        //订单号
        public string order_sn { get; set; }
        public string package_number { get; set; }
        /// <summary>
        /// pickup, dropoff and non_integrated are all null on a new instance, and nothing here
        /// enforces which one is set.
        /// </summary>
        public Pickup pickup { get; set; }
        public Dropoff dropoff { get; set; }
        public NonIntegrated non_integrated { get; set; }
    }
    public class Pickup
    {
        /// <summary>
        /// 揽件地址ID
        /// </summary>
        public int address_id { get; set; }
        public string pickup_time_id { get; set; }
        public string tracking_number { get; set; }
    }
    public class Dropoff
    {
        /// <summary>
        /// 发件门店
        /// </summary>
        public int branch_id { get; set; }
        public string sender_real_name { get; set; }
        public string tracking_number { get; set; }
    }
    public class NonIntegrated
    {
        /// <summary>
        /// 物流单号
        /// </summary>
        public string tracking_number { get; set; }
    }

    /// <summary>
    /// Cursor paging from CursorRequest plus a time window; time_from and time_to are 0 until set.
    /// </summary>
    public class GetOrderListRequest: CursorRequest {

        public string time_range_field { get; set; }
        public long time_from { get; set; }
        public long time_to { get; set; }
        public string order_status { get; set; }
        /// <summary>
        /// A single string here, while GetOrderDetailsRequest uses a string array under the same
        /// name.
        /// </summary>
        public string response_optional_fields { get; set; }
    }
}
