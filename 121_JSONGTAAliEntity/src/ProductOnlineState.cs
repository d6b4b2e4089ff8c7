namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product's state on the platform.
    /// </summary>
    public enum ProductOnlineState : byte
    {
        无 = 0,
        onSelling = 1,
        offline = 2,
        审核中 = 3,
        下线 = 4,
        警示 = 5,
        Inactive = 6,
        Alibaba = 7
    }
}
