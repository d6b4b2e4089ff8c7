/*
 * Two request shapes: one order id, or an order_ids array that both DictionaryParams builders
 * encode as JSON, such as [1,2].
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    /// <summary>
    /// 根据订单Id获取订单的item
    /// </summary>
    public class GetOrderItemsRequest
    {
        public long order_id { get; set; }
    }

    /// <summary>
    /// 根据订单Id获取订单的item
    /// </summary>
    public class GetOrdersItemsRequest
    {
        public long[] order_ids { get; set; }
    }
}
