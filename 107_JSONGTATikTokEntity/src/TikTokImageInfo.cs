using System;
using System.Drawing;
using System.IO;
using System.Net;

namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// An image of a product: its platform id once uploaded, its address (local file or URL) and size.
    /// </summary>
    public class TikTokImageInfo
    {
        /// <summary>
        /// The picture at the address, not yet uploaded.
        /// </summary>
        public static TikTokImageInfo Create(string imgUrl)
        {
            return new TikTokImageInfo { ImgUrl = imgUrl };
        }

        public string Id { get; set; }

        public string ImgUrl { get; set; }

        public string ThumbUrl { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        /// <summary>
        /// Whether the watermark is drawn on the picture when it is saved.
        /// </summary>
        public bool IsWatermark { get; set; }

        public bool IsUploadFailed { get; set; }

        public bool HasError { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Reads Width and Height from the image at ImgUrl; an image that can't be read leaves them as they were.
        /// </summary>
        public void GetSize()
        {
            GetSize1();
        }

        /// <summary>
        /// As GetSize, and an image that can't be read is marked with HasError and its ErrorMessage.
        /// </summary>
        public void GetSize1()
        {
            HasError = false;
            ErrorMessage = null;
            if (string.IsNullOrWhiteSpace(ImgUrl))
                return;
            try
            {
                using (var stream = File.Exists(ImgUrl) ? (Stream)File.OpenRead(ImgUrl) : new MemoryStream(new WebClient().DownloadData(ImgUrl)))
                using (var image = Image.FromStream(stream, false, false))
                {
                    Width = image.Width;
                    Height = image.Height;
                }
            }
            catch (Exception ex)
            {
                HasError = true;
                ErrorMessage = "图片无法读取：" + ex.Message;
            }
        }
    }
}
