/*
 * Holds a service response envelope whose Data payload is a single boolean flag.
 */
namespace MS.Shopify.Sdk.DAL
{
    public class MemberInfoDAL
    {
        public bool Status { get; set; }
        public object Code { get; set; }
        public object Message { get; set; }
        public bool Data { get; set; }
        public object ErrorLink { get; set; }
    }
}
