namespace MS.Cdiscount.Sdk.Enum
{
    /// <summary>
    /// Seller Center country; its name is the host's country suffix.
    /// </summary>
    public enum CountryCodeEnum
    {
        Unknown,
        ng,
        eg,
        gh,
        ci,
        ke,
        ma,
        tn,
        ug,
        sn,
        dz
    }
}
