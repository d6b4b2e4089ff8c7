namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 快捷筛选所属订单页
    /// </summary>
    public enum EnumOrderPageRoute
    {
    }
}
