namespace GTA.AliTranslate.SdkModel
{
    /// <summary>
    /// Base of every reply of the translate server: an error reply carries error_response, a
    /// successful one leaves it null.
    /// </summary>
    public class ErrorBase
    {
        public Error_Response error_response { get; set; }

        public class Error_Response
        {
            public int? code { get; set; }

            public string msg { get; set; }
        }
    }
}
