namespace JSON.GTA.Entity
{
    /// <summary>
    /// Which default a carrier plug-in sets with SettingBLL.SetIsDefault: the account its order window last chose.
    /// </summary>
    public enum DefaultSettingType
    {
        IsDefaultTemp
    }
}
