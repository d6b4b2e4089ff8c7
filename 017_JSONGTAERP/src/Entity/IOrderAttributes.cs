namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单属性（Bit掩码）
    /// </summary>
    public interface IOrderAttributes
    {
    }
}
