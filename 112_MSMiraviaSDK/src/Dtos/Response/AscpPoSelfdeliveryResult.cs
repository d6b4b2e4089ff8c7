/*
 * Holds the reply to creating a self-delivery: a success flag, an error code and message, and a
 * data string.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoSelfdeliveryResult
    {
        public Aliexpress_Ascp_Po_Selfdelivery_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Selfdelivery_Result
        {
            public string error_msg { get; set; }
            public string data { get; set; }
            public bool success { get; set; }
            public string error_code { get; set; }
        }
    }
}
