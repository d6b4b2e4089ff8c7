/*
 * Query for unbound orders; it uses only the paging fields it inherits.
 */
namespace MS.Shopee.Sdk.Request.Orders
{
    public class GetUnbindOrderListRequest : PageRequest
    {
    }
}
