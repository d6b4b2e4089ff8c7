/*
 * Holds the reply to querying a created shipping-mark PDF; unlike the sibling PDF replies, success
 * is a string here, so callers test text, not a bool.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoQueryCreateShippingMarkPdfResult
    {
        public Aliexpress_Ascp_Po_Query_Createshippingmarkpdf_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Query_Createshippingmarkpdf_Result
        {
            public string error_msg { get; set; }
            public string data { get; set; }
            public string success { get; set; }
            public string error_code { get; set; }
        }
    }
}
