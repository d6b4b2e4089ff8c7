namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// Shopee订单物流类型
    /// </summary>
    public enum ShopeeeOnlineOrderType
    {
    }
}
