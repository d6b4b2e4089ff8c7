namespace JSON.GTA.ERP.Interface
{
    /// <summary>
    /// 带订单状态的记录
    /// </summary>
    public interface IOrderStatusInfoDto
    {
    }
}
