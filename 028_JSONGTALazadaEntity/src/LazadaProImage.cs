using System.Drawing;
using System.IO;
using System.Linq;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 商品图片
    /// </summary>
    public class LazadaProImage : JSON.GTA.Entity.NotifyPropertyBase
    {
        public LazadaProImage(string imageUri)
        {
            ImageUri = imageUri;
        }

        /// <summary>One image for each address, in order.</summary>
        public static LazadaProImage[] Create(System.Collections.Generic.IEnumerable<string> imageUris)
        {
            return imageUris?.Select(uri => new LazadaProImage(uri)).ToArray();
        }

        /// <summary>
        /// Lazada's picture rules: a readable picture of 330x330 to 5000x5000 pixels and at most 3 MB.
        /// Gives the reason a picture breaks them, else an empty string.
        /// </summary>
        public static string ValidationImage(byte[] image)
        {
            if (image == null || image.Length == 0)
                return "图片下载失败";
            if (image.Length > 3 * 1024 * 1024)
                return "图片大小不能超过3M";
            try
            {
                using (var stream = new MemoryStream(image))
                using (var picture = Image.FromStream(stream))
                {
                    if (picture.Width < 330 || picture.Height < 330 || picture.Width > 5000 || picture.Height > 5000)
                        return "图片尺寸须在330*330到5000*5000之间";
                }
            }
            catch (System.ArgumentException)
            {
                return "图片格式无法识别";
            }
            return string.Empty;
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
        /// 已加水印
        /// </summary>
        public bool IsWatermark { get; set; }

        private bool _isSelect;
        /// <summary>
        /// 在图片列表中选中
        /// </summary>
        public bool IsSelect
        {
            get { return _isSelect; }
            set
            {
                _isSelect = value;
                OnPropertyChanged("IsSelect");
            }
        }

        /// <summary>
        /// 上传失败的原因
        /// </summary>
        public string Message { get; set; }
    }
}
