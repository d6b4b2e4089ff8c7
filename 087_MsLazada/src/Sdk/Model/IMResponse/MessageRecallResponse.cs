/*
 * Only a result flag and error fields, named err_code and err_message as in the session responses.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.IMResponse
{
    public class MessageRecallResponse : ErrorBase
    {
        public bool success { get; set; }

        public string err_code { get; set; }

        public string err_message { get; set; }
    }
}
