namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 侵权检测方式
    /// </summary>
    public enum DetectionType
    {
        All,
        Keyword,
        /// <summary>本地违禁词列表</summary>
        Server,
        /// <summary>平台在线检测</summary>
        Line
    }
}
