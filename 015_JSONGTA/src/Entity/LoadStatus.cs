namespace JSON.GTA.Entity
{
    /// <summary>
    /// 加载类型
    /// </summary>
    public enum LoadStatus
    {
        /// <summary>
        /// 未加载
        /// </summary>
        NoLoad,
        /// <summary>
        /// 加载中
        /// </summary>
        Loading,
        /// <summary>
        /// 加载成功
        /// </summary>
        Complete,
        /// <summary>
        /// 加载失败
        /// </summary>
        Error,
    }
}
