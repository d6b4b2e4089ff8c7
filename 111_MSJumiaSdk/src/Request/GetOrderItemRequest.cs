/*
 * Query model holding one order id, sent as OrderId when non-null.
 */
namespace MS.Jumia.Sdk.Request
{
    public class GetOrderItemRequest
    {
        public string OrderId { get; set; }
    }
}
