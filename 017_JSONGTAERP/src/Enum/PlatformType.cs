namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 平台类型
    /// </summary>
    public enum PlatformType
    {
        Lazada,
        Shopee
    }
}
