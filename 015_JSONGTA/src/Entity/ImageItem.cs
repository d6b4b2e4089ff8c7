namespace JSON.GTA.Entity
{
    /// <summary>
    /// 图片项
    /// </summary>
    public class ImageItem
    {

        public ImageItem()
        {
            // A new item starts as not downloaded; Picture and Error stay null until they are set.
            IsDownloaded = false;
        }

        /// <summary>
        /// 图片字节数组
        /// </summary>
        public byte[] Picture { get; set; }
        /// <summary>
        /// 是否下载
        /// </summary>
        public bool IsDownloaded { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string Error { get; set; }

    }


 

}
