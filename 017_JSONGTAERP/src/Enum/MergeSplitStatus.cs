namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 合并拆分状态
    /// </summary>
    public enum MergeSplitStatus
    {
    }
}
