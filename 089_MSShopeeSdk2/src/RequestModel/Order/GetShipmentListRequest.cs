/*
 * Adds nothing to CursorRequest, so it holds just page_size and cursor.
 */
namespace MS.Shopee.Sdk2.RequestModel.Order
{
    public class GetShipmentListRequest : CursorRequest
    {

    }
}
