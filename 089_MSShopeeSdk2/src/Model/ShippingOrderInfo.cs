/*
 * Pairs order_sn with package_number; ShippingFailOrder and several logistics request types
 * inherit this pair.
 */
namespace MS.Shopee.Sdk2.Model
{
    public class ShippingOrderInfo
    {
        public string order_sn { get; set; }
        public string package_number { get; set; }
    }
}
