/*
 * Holds the reply to a purchase-order confirmation: one result object with a success flag, a
 * request number, and an error code and message.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoConfirmPurchaseOrderResult
    {
        public Aliexpress_Ascp_Po_Confirmpurchaseorder_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Confirmpurchaseorder_Result
        {
            public string error_msg { get; set; }
            public bool success { get; set; }
            public string request_no { get; set; }
            public string error_code { get; set; }
        }
    }
}
