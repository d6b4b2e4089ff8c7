using System.Linq;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 商品图片
    /// </summary>
    public class LazadaProImage
    {
        public LazadaProImage(string imageUri)
        {
            ImageUri = imageUri;
        }

        /// <summary>One image for each address, in order.</summary>
        public static LazadaProImage[] Create(string[] imageUris)
        {
            return imageUris?.Select(uri => new LazadaProImage(uri)).ToArray();
        }

        /// <summary>
        /// 图片地址（线上地址或本地路径）
        /// </summary>
        public string ImageUri { get; set; }

        /// <summary>
        /// 上传到 Lazada 失败
        /// </summary>
        public bool IsUploadFailed { get; set; }

        /// <summary>
        /// 上传失败的原因
        /// </summary>
        public string Message { get; set; }
    }
}
