/*
 * Carries exactly the GetOrdersRequest filters for OrdersAPI.BulkGet, adding nothing.
 */
namespace MS.Wish.V3.Model.Request.Orders
{
    public class BulkGetRequest : GetOrdersRequest
    {
    }
}
