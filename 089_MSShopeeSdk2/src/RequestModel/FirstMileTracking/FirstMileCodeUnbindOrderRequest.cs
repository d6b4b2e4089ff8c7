/*
 * Lists order and package pairs against one first-mile tracking number. The nested Order repeats
 * ShippingOrderInfo's fields without inheriting from it.
 */
namespace MS.Shopee.Sdk2.RequestModel.FirstMileTracking
{
    public class FirstMileCodeUnbindOrderRequest
    {
        public string first_mile_tracking_number { get; set; }
        public Order[] order_list { get; set; }

        public class Order
        {
            public string order_sn { get; set; }
            public string package_number { get; set; }
        }
    }
}
