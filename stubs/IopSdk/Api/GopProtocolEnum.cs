// Stand-in for the IOP gateway SDK: the two ways the gateway takes a call.
namespace Iop.Api
{
    public enum GopProtocolEnum
    {
        /// <summary>Path-style call: the API name is the path after the gateway address.</summary>
        GOP,
        /// <summary>Method-style call: the API name goes as "method" to the gateway's /sync address.</summary>
        TOP
    }
}
