namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 物流状态
    /// </summary>
    public enum LogisticsStatus
    {
    }
}
