namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 详情模块中的一张图片
    /// </summary>
    public class MobileDetailForImageItem
    {
        public string ImgUrl { get; set; }

        public string TargetUrl { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// The picture at the address (a local file or one to download), with its size.
        /// </summary>
        public static MobileDetailForImageItem GetImageSize(System.Uri uri, JSON.GTA.Entity.SelectImageType type)
        {
            using (var image = JSON.GTA.Utilities.ImageUtility.GetImageSize(uri.AbsoluteUri))
                return new MobileDetailForImageItem { ImgUrl = uri.IsFile ? uri.LocalPath : uri.AbsoluteUri, Width = image.Width, Height = image.Height };
        }

        /// <summary>
        /// False when the image could not be saved locally.
        /// </summary>
        public bool IsThereAre { get; set; }
    }
}
