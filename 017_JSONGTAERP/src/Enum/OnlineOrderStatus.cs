namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 前台订单状态
    /// </summary>
    public enum OnlineOrderStatus
    {
    }
}
