/*
 * Holds the reply to printing a self-delivery mark PDF: a data string, a success flag, and an
 * error code and message.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoPrintSelfDeliveryMarkPdfResult
    {
        public Aliexpress_Ascp_Po_Printselfdeliverymarkpdf_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Printselfdeliverymarkpdf_Result
        {
            public string error_msg { get; set; }
            public string data { get; set; }
            public bool success { get; set; }
            public string error_code { get; set; }
        }
    }
}
