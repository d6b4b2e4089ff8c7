/*
 * Holds the reply to updating a self-delivery; here data is a bool rather than a string, and both
 * fail and success flags are present.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoUpdateSelfdeliveryResult
    {
        public Aliexpress_Ascp_Po_Updateselfdelivery_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Updateselfdelivery_Result
        {
            public bool fail { get; set; }
            public string error_msg { get; set; }
            public bool data { get; set; }
            public bool success { get; set; }
            public string error_code { get; set; }
        }
    }
}
