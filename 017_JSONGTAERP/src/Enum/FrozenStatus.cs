namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 冻结状态
    /// </summary>
    public enum FrozenStatus
    {
    }
}
