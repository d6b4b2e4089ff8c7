/*
 * Request body for shipping one order: order and package numbers plus three sections, pickup,
 * dropoff and non_integrated, each able to carry a tracking number.
 */
namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    /// <summary>
    /// https://open.shopee.cn/documents/api/v2/logistics/ship_order?module=94&type=1&version=2
    /// </summary>
    public class ShipOrderRequest
    {
        public string order_sn { get; set; }

        public string package_number { get; set; }

        public Pickup pickup { get; set; }

        public Dropoff dropoff { get; set; }

        public NonIntegrated non_integrated { get; set; }
    }

    #region 辅助构造类
    public class Pickup
    {
        /// <summary>
        /// Being an int, address_id is 0 when a Pickup is created without setting it.
        /// </summary>
        public int address_id { get; set; }

        public string pickup_time_id { get; set; }

        public string tracking_number { get; set; }
    }

    public class Dropoff
    {
        /// <summary>
        /// Likewise branch_id is 0 unless set.
        /// </summary>
        public int branch_id { get; set; }

        public string sender_real_name { get; set; }

        public string tracking_number { get; set; }
    }

    public class NonIntegrated
    {
        public string tracking_number { get; set; }
    }

    #endregion
}
