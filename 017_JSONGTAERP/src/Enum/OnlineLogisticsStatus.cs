namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 线上物流状态
    /// </summary>
    public enum OnlineLogisticsStatus
    {
    }
}
