namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 资金状态
    /// </summary>
    public enum FundStatus
    {
    }
}
