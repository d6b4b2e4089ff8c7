namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单过滤条件，与 OrderSearchBodyReq 以同名 OrderFilterAttributes 发送的条件相同
    /// </summary>
    public class OrderFilterAttributes : OrderSearchFilter
    {
    }
}
