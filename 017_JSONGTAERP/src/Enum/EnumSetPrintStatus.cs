namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 打印状态（搜索）
    /// </summary>
    public enum EnumSetPrintStatus
    {
    }
}
