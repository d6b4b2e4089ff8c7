/*
 * Carries only a success flag with err_code and err_message, and no data.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.IMResponse
{
    public class ReadSessionResponse : ErrorBase
    {
        public bool success { get; set; }

        public string err_code { get; set; }

        public string err_message { get; set; }
    }
}
