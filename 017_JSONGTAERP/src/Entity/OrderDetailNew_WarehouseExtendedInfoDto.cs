namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单明细的仓库扩展信息
    /// </summary>
    public class OrderDetailNew_WarehouseExtendedInfoDto
    {
    }
}
