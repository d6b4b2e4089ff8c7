namespace JSON.GTA.Entity
{
    /// <summary>
    /// 平台类型
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// Explicit value 1, so a default zero means no platform.
        /// </summary>
        Aliexpress = 1
    }
}
