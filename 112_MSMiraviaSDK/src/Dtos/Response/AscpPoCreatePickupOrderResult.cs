/*
 * Holds the reply to creating a pickup order; the nested result adds a data string beside the
 * success flag, request number and error fields.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoCreatePickupOrderResult
    {
        public Aliexpress_Ascp_Po_Createpickuporder_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Createpickuporder_Result
        {
            public string error_msg { get; set; }
            public string data { get; set; }
            public bool success { get; set; }
            public string request_no { get; set; }
            public string error_code { get; set; }
        }
    }
}
