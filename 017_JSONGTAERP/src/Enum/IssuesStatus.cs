namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 纠纷状态
    /// </summary>
    public enum IssuesStatus
    {
    }
}
