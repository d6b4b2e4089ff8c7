/*
 * Adds an error code and message to the inherited order_sn and package_number pair.
 */
namespace MS.Shopee.Sdk2.Model
{
    public class ShippingFailOrder : ShippingOrderInfo
    {
        public string fail_error { get; set; }
        public string fail_message { get; set; }
    }
}
