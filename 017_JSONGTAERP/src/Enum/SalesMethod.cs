namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 产品销售方式
    /// </summary>
    public enum SalesMethod
    {
    }
}
