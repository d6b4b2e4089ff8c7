using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.Win32;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Picks images for the product views: from this computer (a file dialog) or from the web
    /// (addresses typed in, one a line). Each answers false when the user cancelled or chose none.
    /// </summary>
    public static class SelectImageHelper
    {
        const string ImageFilter = "图片文件|*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.webp";

        /// <summary>Local files come back as file URIs.</summary>
        /// <param name="aspectMinRate">Taken from the callers; no ratio bound is known, so none is applied.</param>
        /// <param name="loopback">Local files always come back as file URIs here.</param>
        /// <param name="limitSize">Taken from the callers; no size bound is known, so none is applied.</param>
        public static bool SelectLocalImages(out IEnumerable<Uri> images, bool allowsMultiple = true, bool aspectMinRate = false, bool loopback = true, bool limitSize = true)
        {
            var dialog = new OpenFileDialog { Filter = ImageFilter, Multiselect = allowsMultiple };
            images = dialog.ShowDialog(BaseWindow.ActiveWindow()) == true ? dialog.FileNames.Select(f => new Uri(f)).ToArray() : null;
            return images != null && images.Any();
        }

        /// <summary>
        /// The add-pictures window (local files, web addresses, the product's pictures), up to maxCount pictures.
        /// </summary>
        public static bool NewSelectOnlineImages(Func<string[]> getProductImages, JSON.GTA.Entity.OnlineShop shop, out IEnumerable<Uri> images, bool loopback = true, int maxCount = 9, JSON.GTA.Entity.SelectImageType type = JSON.GTA.Entity.SelectImageType.Online)
        {
            var window = new NewAddImages(getProductImages, shop, maxCount, type, loopback) { Owner = BaseWindow.ActiveWindow() };
            images = window.ShowDialog() == true ? window.ImageUrls.Select(u => new Uri(u)).ToArray() : null;
            return images != null && images.Any();
        }

        public static bool SelectLocalImage(out Uri uri, bool loopback = true)
        {
            IEnumerable<Uri> images;
            uri = SelectLocalImages(out images, false, false, loopback) ? images.First() : null;
            return uri != null;
        }

        public static bool SelectOnlineImages(out IEnumerable<Uri> images, bool allowsMultiple = true)
        {
            string text = string.Empty;
            images = null;
            if (!InputDialog.ShowInputDialog(allowsMultiple ? "请输入图片网址,每行一个" : "请输入图片网址", allowsMultiple, ref text))
                return false;
            images = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line =>
            {
                Uri uri;
                return Uri.TryCreate(line.Trim(), UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) ? uri : null;
            }).Where(uri => uri != null).Take(allowsMultiple ? int.MaxValue : 1).ToArray();
            if (images.Any())
                return true;
            MessageBoxHelper.ShowMessage("请输入正确的图片网址");
            return false;
        }

        /// <param name="loopback">true downloads the image to the temporary image folder and
        /// answers the local file's URI.</param>
        public static bool SelectOnlineImage(out Uri uri, bool loopback = false)
        {
            IEnumerable<Uri> images;
            uri = SelectOnlineImages(out images, false) ? images.First() : null;
            if (uri == null || !loopback)
                return uri != null;
            var file = Path.Combine(AppUtility.Temp_Images, Guid.NewGuid().ToString("N") + Path.GetExtension(uri.AbsolutePath));
            using (var client = new WebClient())
                client.DownloadFile(uri, file);
            uri = new Uri(file);
            return true;
        }
    }
}
