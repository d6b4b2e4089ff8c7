// Stand-in for the IOP gateway SDK: the way a call is put to the gateway.
namespace Iop.Api
{
    public enum GopProtocolEnum
    {
        /// <summary>Method-style call: the API name goes as "method" to the gateway's /sync address.</summary>
        TOP
    }
}
