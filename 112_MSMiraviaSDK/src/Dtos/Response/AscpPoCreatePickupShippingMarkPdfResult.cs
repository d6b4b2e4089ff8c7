/*
 * Holds the reply to creating a pickup shipping-mark PDF: a data string, a success flag, and error
 * code and message, with no request number.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoCreatePickupShippingMarkPdfResult
    {
        public Aliexpress_Ascp_Po_Createpickupshippingmarkpdf_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Createpickupshippingmarkpdf_Result
        {
            public string error_msg { get; set; }
            public string data { get; set; }
            public bool success { get; set; }
            public string error_code { get; set; }
        }
    }
}
