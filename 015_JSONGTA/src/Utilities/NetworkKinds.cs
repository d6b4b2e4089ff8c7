namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Backed by byte, so values must stay within 0 to 255.
    /// </summary>
    public enum NetworkKinds: byte
    {
        /// <summary> 网络类型：自动
        /// </summary>
        Auto = 0,
        /// <summary> 网络类型：电信
        /// </summary>
        ChinaTelecom = 1,
        /// <summary> 网络类型：联通
        /// </summary>
        ChinaUnicom = 2
    }
}
