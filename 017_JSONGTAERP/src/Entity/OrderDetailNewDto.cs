namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单明细新数据
    /// </summary>
    public class OrderDetailNewDto : OrderDetailDto
    {
    }
}
