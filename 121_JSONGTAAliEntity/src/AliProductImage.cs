using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 商品的一张图片（主图、SKU 图）
    /// </summary>
    public class AliProductImage
    {
        public string ImageUri { get; set; }

        /// <summary>
        /// Whether the image has been given a watermark.
        /// </summary>
        public bool IsWatermark { get; set; }

        /// <summary>
        /// 上传到平台失败
        /// </summary>
        public bool IsUploadFail { get; set; }

        /// <summary>
        /// Null for a blank uri (a SKU without its own picture).
        /// </summary>
        public static AliProductImage Create(string imageUri)
        {
            return string.IsNullOrWhiteSpace(imageUri) ? null : new AliProductImage { ImageUri = imageUri };
        }

        public static AliProductImage[] Create(List<string> imageUris)
        {
            return Create(imageUris.ToArray());
        }

        public static AliProductImage[] Create(string[] imageUris)
        {
            return imageUris.Select(Create).ToArray();
        }
    }
}
