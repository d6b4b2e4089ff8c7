/*
 * Adds error_code, error_msg and success to ErrorBase; the flexi combo responses derive from it.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.FlexicomboResponse
{
    public class ResponseBase : ErrorBase
    {
        public string error_code { get; set; }

        public string error_msg { get; set; }

        public bool success { get; set; }
    }
}
