namespace JSON.GTA.ClearSpace.Entity
{
    /// <summary>
    /// The tab the clean-up button works on.
    /// </summary>
    public enum ClearType
    {
        /// <summary>缓存清理</summary>
        CecheClear,
        /// <summary>订单清理</summary>
        OrderClear
    }
}
