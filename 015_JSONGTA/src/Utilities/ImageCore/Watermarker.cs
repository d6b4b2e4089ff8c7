using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using Imazen.WebP;
using JSON.GTA.WatermarkTemplate;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Draws a shop's watermark on a product picture: the template (WatermarkSetting: text or
    /// image, placed by Position and the margins, scaled from the editor's ReproductionWidth) or a
    /// promotion badge (its LogoImg laid over the whole picture), then saves it as JPEG.
    /// </summary>
    public class Watermarker : IDisposable
    {
        private readonly Bitmap _image;

        public Watermarker(string imageFile, WatermarkPromotion promotion, WatermarkSetting setting)
        {
            // Read into memory so the picture can be saved over its own file.
            using (var source = Image.FromStream(new MemoryStream(File.ReadAllBytes(imageFile))))
                _image = new Bitmap(source);
        }

        /// <summary>
        /// Decodes WebP data (which GDI+ cannot read) into a bitmap.
        /// </summary>
        public static Image WebpConvrtJpg(byte[] data)
        {
            return new SimpleDecoder().DecodeFromBytes(data, data.Length);
        }

        public void DrawWatermark(WatermarkPromotion promotion, WatermarkSetting setting, string saveFile, double minPrice = 0)
        {
            using (var g = Graphics.FromImage(_image))
            {
                if (promotion != null && !string.IsNullOrEmpty(promotion.LogoImg))
                {
                    using (var badge = Load(promotion.LogoImg))
                        g.DrawImage(badge, 0, 0, _image.Width, _image.Height);
                }
                else if (setting != null)
                {
                    DrawSetting(g, setting);
                }
            }
            _image.Save(saveFile, ImageFormat.Jpeg);
        }

        private void DrawSetting(Graphics g, WatermarkSetting setting)
        {
            float factor = setting.ReproductionWidth > 0 ? (float)_image.Width / setting.ReproductionWidth : 1f;
            float scale = (setting.ScaleRatio > 0 ? setting.ScaleRatio : 1f) * factor;
            float opacity = setting.Opacity <= 0 ? 1f : setting.Opacity > 1 ? setting.Opacity / 100f : setting.Opacity;
            if (setting.IsDrawImage)
            {
                if (string.IsNullOrEmpty(setting.DrawImageFile))
                    return;
                using (var loaded = Load(setting.DrawImageFile))
                using (var mark = new Bitmap(loaded))
                {
                    mark.RotateFlip(setting.RotateFlip);
                    var size = new SizeF(mark.Width * scale, mark.Height * scale);
                    var attributes = new ImageAttributes();
                    attributes.SetColorMatrix(new ColorMatrix { Matrix33 = opacity });
                    var at = Place(setting, size, factor);
                    g.DrawImage(mark, new Rectangle((int)at.X, (int)at.Y, (int)size.Width, (int)size.Height),
                        0, 0, mark.Width, mark.Height, GraphicsUnit.Pixel, attributes);
                }
            }
            else if (!string.IsNullOrEmpty(setting.DrawText))
            {
                var style = (setting.Bold ? FontStyle.Bold : 0) | (setting.Italic ? FontStyle.Italic : 0)
                    | (setting.Strikeout ? FontStyle.Strikeout : 0) | (setting.Underline ? FontStyle.Underline : 0);
                var color = string.IsNullOrEmpty(setting.FontColor) ? Color.Black : ColorTranslator.FromHtml(setting.FontColor);
                using (var font = new Font(string.IsNullOrEmpty(setting.FontFamily) ? FontFamily.GenericSansSerif.Name : setting.FontFamily,
                    Math.Max(1f, (setting.FontSize > 0 ? setting.FontSize : 12f) * factor), style, GraphicsUnit.Pixel))
                using (var brush = new SolidBrush(Color.FromArgb((int)(opacity * 255), color)))
                {
                    var at = Place(setting, g.MeasureString(setting.DrawText, font), factor);
                    g.DrawString(setting.DrawText, font, brush, at);
                }
            }
        }

        /// <summary>
        /// A watermark picture from a local file or from the server's URL.
        /// </summary>
        private static Image Load(string fileOrUrl)
        {
            var data = File.Exists(fileOrUrl) ? File.ReadAllBytes(fileOrUrl) : new WebClient().DownloadData(fileOrUrl);
            return Image.FromStream(new MemoryStream(data));
        }

        /// <summary>
        /// Top-left corner of a mark of the given size: Absolute takes Left/Top, the other
        /// positions keep the margins from the sides they name. Values are in editor pixels.
        /// </summary>
        private PointF Place(WatermarkSetting setting, SizeF size, float factor)
        {
            float w = _image.Width, h = _image.Height;
            float left = setting.Left * factor, right = w - size.Width - setting.Right * factor;
            float top = setting.Top * factor, bottom = h - size.Height - setting.Bottom * factor;
            float middleX = (w - size.Width) / 2, middleY = (h - size.Height) / 2;
            switch (setting.Position)
            {
                case WatermarkPosition.TopLeft: return new PointF(left, top);
                case WatermarkPosition.TopRight: return new PointF(right, top);
                case WatermarkPosition.TopMiddle: return new PointF(middleX, top);
                case WatermarkPosition.BottomLeft: return new PointF(left, bottom);
                case WatermarkPosition.BottomRight: return new PointF(right, bottom);
                case WatermarkPosition.BottomMiddle: return new PointF(middleX, bottom);
                case WatermarkPosition.MiddleLeft: return new PointF(left, middleY);
                case WatermarkPosition.MiddleRight: return new PointF(right, middleY);
                case WatermarkPosition.Center: return new PointF(middleX, middleY);
                default: return new PointF(left, top);
            }
        }

        public void Dispose()
        {
            _image.Dispose();
        }
    }
}
