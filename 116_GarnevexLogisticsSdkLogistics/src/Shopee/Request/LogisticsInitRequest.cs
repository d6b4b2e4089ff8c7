/*
 * Body for the logistics-init call: the order number, the shop account, and an optional detail
 * block for each shipping method. Callers in this document fill either the pickup block or the
 * dropoff block with zero and empty values and never set NonIntegratedModle.
 */
using Garnevex.Logistics.Sdk.Common;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.Request
{
    internal class LogisticsInitRequest : ShopAccountModel
    {
        public string ordersn { get; set; }
        public Pickup PickupModle { get; set; }
        public Dropoff DropoffModle { get; set; }
        public NonIntegrated NonIntegratedModle { get; set; }
    }

    internal class Pickup
    {
        public uint address_id { get; set; }
        public string pickup_time_id { get; set; }
        public string tracking_no { get; set; }
    }

    internal class Dropoff
    {
        public uint branch_id { get; set; }
        public string sender_real_name { get; set; }
        public string tracking_no { get; set; }
    }

    internal class NonIntegrated
    {
        public string tracking_no { get; set; }
    }
}
