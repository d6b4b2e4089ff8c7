namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 高级搜索排序字段
    /// </summary>
    public enum EnumOrderSeachOrderByField
    {
    }
}
