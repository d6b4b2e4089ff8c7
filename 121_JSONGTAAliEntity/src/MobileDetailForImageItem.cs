namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情模块中的一张图片
    /// </summary>
    public class MobileDetailForImageItem
    {
        public string ImgUrl { get; set; }

        public string TargetUrl { get; set; }

        /// <summary>
        /// False when the image could not be saved locally.
        /// </summary>
        public bool IsThereAre { get; set; }
    }
}
