namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// How prices by country are configured.
    /// </summary>
    public enum NationalQuoteConfigurationType
    {
        percentage = 0,
        relative,
        absolute,
        CustomizeDeliveryProvince
    }
}
