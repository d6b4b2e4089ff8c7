namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 地区类型
    /// </summary>
    public enum AreaType
    {
    }
}
