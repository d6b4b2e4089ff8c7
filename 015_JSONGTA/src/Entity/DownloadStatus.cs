namespace JSON.GTA.Entity
{
    /// <summary>
    /// 图片下载状态
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// 等待下载
        /// </summary>
        Waiting,
        /// <summary>
        /// 下载成功
        /// </summary>
        Success,
        /// <summary>
        /// 下载失败
        /// </summary>
        Error
    }
}
