/*
 * Holds the reply to creating a barcode PDF for SC items, shaped like the shipping-mark PDF reply:
 * data string, success flag and error fields.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoCreateScItemBarcodePdfResult
    {
        public Aliexpress_Ascp_Po_Createscitembarcodepdf_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Createscitembarcodepdf_Result
        {
            public string error_msg { get; set; }
            public string data { get; set; }
            public bool success { get; set; }
            public string error_code { get; set; }
        }
    }
}
