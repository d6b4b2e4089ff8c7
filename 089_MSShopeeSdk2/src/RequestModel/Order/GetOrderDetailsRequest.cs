/*
 * Holds the order numbers to look up plus optional response field names, both as plain arrays.
 */
namespace MS.Shopee.Sdk2.RequestModel.Order
{
    public class GetOrderDetailsRequest
    {
        public string[] order_sn_list { get; set; }
        public string[] response_optional_fields { get; set; }
    }
}
