/*
 * Inherited order and package numbers plus fail_error and fail_message strings.
 */
namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model
{
    public class ShippingFailOrder : ShippingOrderInfo
    {
        public string fail_error { get; set; }

        public string fail_message { get; set; }
    }
}
