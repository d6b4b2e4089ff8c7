namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 订单来源
    /// </summary>
    public enum SourceType
    {
    }
}
