/*
 * Common result fields: message, error code, request id and a success flag.
 */
namespace MS.Shopee.Sdk.Model
{
    public class ErrorBase
    {
        public string Msg { get; set; }
        public string ErrorCode { get; set; }
        public string RequestId { get; set; }
        public bool Success { get; set; }
    }
}
