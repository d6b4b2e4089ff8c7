// Stand-in for the IOP gateway SDK: the gateway's reply, its raw body and the status fields read from it.
namespace Iop.Api
{
    public class IopResponse
    {
        public string Body { get; set; }
        public string Type { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public string SubCode { get; set; }
        public string SubMessage { get; set; }
        public string RequestId { get; set; }
    }
}
