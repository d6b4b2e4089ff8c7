/*
 * Shape of an API error body: ErrorResponse with a Head (action, type, code, message) and a raw
 * Body string. ResponseBase<T> inherits it so that one object can hold either outcome.
 */
using Newtonsoft.Json;
using System.Web;

namespace MS.Jumia.Sdk.Response
{

    public class ErrorBase
    {
        public Errorresponse ErrorResponse { get; set; }

        public class Errorresponse
        {
            public Head Head { get; set; }

            public string Body { get; set; }
        }

        public class Head
        {
            public string RequestAction { get; set; }
            public string ErrorType { get; set; }
            public string ErrorCode { get; set; }

            private string _errorMessage;

            public string ErrorMessage
            {
                get
                {
                    if (!string.IsNullOrEmpty(_errorMessage))
                    {
                        // The decoded text is stored back, so each read decodes again: %2520 reads
                        // as %20 the first time, then as a space.
                        _errorMessage = HttpUtility.UrlDecode(_errorMessage);
                    }

                    return _errorMessage;
                }
                set
                {
                    _errorMessage = value;
                }
            }
        }
    }
}
