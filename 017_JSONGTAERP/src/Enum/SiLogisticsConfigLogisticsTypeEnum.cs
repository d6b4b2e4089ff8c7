namespace JSON.GTA.ERP.Enum.Order.LogisticsConfig
{
    /// <summary>
    /// 物流配置的物流商类型；成员名即存储的 LogisticsIdentity
    /// </summary>
    public enum SiLogisticsConfigLogisticsTypeEnum
    {
        SelviNix
    }
}
