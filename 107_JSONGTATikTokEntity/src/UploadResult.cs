namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// 上传文件信息
    /// </summary>
    public class UploadResult
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 文件地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType { get; set; }
    }
}
