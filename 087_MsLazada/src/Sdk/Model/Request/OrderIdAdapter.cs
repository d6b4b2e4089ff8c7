namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 单个订单ID参数: sent as order_id
    /// </summary>
    public class OrderIdAdapter<T>
    {
        public OrderIdAdapter(T orderId)
        {
            order_id = orderId;
        }

        public T order_id { get; private set; }
    }

    /// <summary>
    /// 多个订单ID参数: sent as order_ids
    /// </summary>
    public class OrderIdsAdapter<T>
    {
        public OrderIdsAdapter(T orderIds)
        {
            order_ids = orderIds;
        }

        public T order_ids { get; private set; }
    }
}
