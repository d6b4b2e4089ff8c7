namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// 商品图片
    /// </summary>
    public class JumiaProImage
    {
        public JumiaProImage(string imageUri)
        {
            ImageUri = imageUri;
        }

        /// <summary>
        /// One image for each address, in order; null for null.
        /// </summary>
        public static JumiaProImage[] Create(string[] imageUris)
        {
            return imageUris == null ? null : System.Array.ConvertAll(imageUris, uri => new JumiaProImage(uri));
        }

        /// <summary>
        /// 图片地址（线上地址或本地路径）
        /// </summary>
        public string ImageUri { get; set; }

        /// <summary>
        /// 保存时加水印
        /// </summary>
        public bool IsWatermark { get; set; }
    }
}
