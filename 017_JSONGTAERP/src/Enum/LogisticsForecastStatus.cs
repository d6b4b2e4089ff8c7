namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 运输预报状态
    /// </summary>
    public enum LogisticsForecastStatus
    {
    }
}
