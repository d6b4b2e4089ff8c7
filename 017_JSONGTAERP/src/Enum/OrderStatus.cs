namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 订单状态
    /// </summary>
    public enum OrderStatus
    {
    }
}
