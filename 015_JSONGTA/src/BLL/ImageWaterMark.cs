using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.WatermarkTemplate;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The watermark a shop's pictures get: its default choice (Setting) and the template that
    /// choice names, a common template (GetWatermarkSetting) or a promotion badge
    /// (GetWatermarkPromotion); the other one is null. Templates are fetched once per choice.
    /// </summary>
    public class ImageWaterMark
    {
        private static readonly ConcurrentDictionary<long, ImageWaterMark> _instances = new ConcurrentDictionary<long, ImageWaterMark>();
        private readonly OnlineShop _shop;
        private int? _templateId;
        private WatermarkSetting _watermarkSetting;
        private WatermarkPromotion _watermarkPromotion;

        private ImageWaterMark(OnlineShop shop)
        {
            _shop = shop;
        }

        public static ImageWaterMark EnsureInstance(OnlineShop shop)
        {
            return _instances.GetOrAdd(shop.ShopId, id => new ImageWaterMark(shop));
        }

        public WatermarkSettingDefault Setting
        {
            get { return WatermarkTemplateDefaultBLL.EnsureInstance(_shop).Setting; }
        }

        public bool AutoWatermark
        {
            get { return Setting?.AutoWatermark == true; }
        }

        /// <summary>The kinds of picture the watermark goes on.</summary>
        public string[] ImagePecies
        {
            get { return Setting?.ImagePeciess; }
        }

        public WatermarkSetting GetWatermarkSetting()
        {
            Load();
            return _watermarkSetting;
        }

        public WatermarkPromotion GetWatermarkPromotion()
        {
            Load();
            return _watermarkPromotion;
        }

        /// <summary>
        /// The folder of a local product's watermarked pictures in the shop's picture folder.
        /// </summary>
        public string GetProductImagePath(int localId)
        {
            return Directory.CreateDirectory(Path.Combine(_shop.GetPlatformImagePath(), localId.ToString())).FullName;
        }

        /// <summary>
        /// Draws the shop's watermark on a picture (a local file, else downloaded) into a new file
        /// named prefix plus a number in the folder, and gives its path.
        /// </summary>
        public string SaveImage(string imageUri, ImageWaterMark watermark, string localPath, string prefix, double minPrice)
        {
            return SaveImage(imageUri, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), localPath, prefix, minPrice);
        }

        /// <summary>
        /// The same with a marketing watermark template chosen by the user.
        /// </summary>
        public static string SaveImage(string imageUri, WatermarkPromotion promotion, string localPath, string prefix, double minPrice)
        {
            return SaveImage(imageUri, promotion, null, localPath, prefix, minPrice);
        }

        private static string SaveImage(string imageUri, WatermarkPromotion promotion, WatermarkSetting setting, string localPath, string prefix, double minPrice)
        {
            Directory.CreateDirectory(localPath);
            var source = new Uri(imageUri);
            var sourceFile = source.IsFile ? source.LocalPath : Path.Combine(localPath, prefix + "source" + Path.GetExtension(source.AbsolutePath));
            if (!source.IsFile)
            {
                using (var client = new WebClient())
                    client.DownloadFile(source, sourceFile);
            }
            var number = 1;
            string target;
            while (File.Exists(target = Path.Combine(localPath, prefix + number + ".jpg")))
                number++;
            using (var marker = new Watermarker(sourceFile, promotion, setting))
                marker.DrawWatermark(promotion, setting, target, minPrice);
            return target;
        }

        /// <summary>
        /// Draws the watermark on a local picture into the file name given in the shop's picture folder.
        /// </summary>
        public Uri WatermarkImages(Uri image, string name, double minPrice)
        {
            var target = Path.Combine(Directory.CreateDirectory(_shop.GetPlatformImagePath()).FullName, name);
            using (var marker = new Watermarker(image.LocalPath, GetWatermarkPromotion(), GetWatermarkSetting()))
                marker.DrawWatermark(GetWatermarkPromotion(), GetWatermarkSetting(), target, minPrice);
            return new Uri(target);
        }

        private void Load()
        {
            var setting = Setting;
            lock (this)
            {
                if (setting == null || _templateId == setting.WatermarkTemplateId)
                    return;
                _watermarkSetting = setting.WatermarkType == WatermarkType.common
                    ? new WatermarkTemplateApi().GetWatermarkSettings().FirstOrDefault(s => s.Id == setting.WatermarkTemplateId) : null;
                _watermarkPromotion = setting.WatermarkType == WatermarkType.marketing
                    ? new MarketingWatermarkApi().GetList().FirstOrDefault(p => p.Id == setting.WatermarkTemplateId) : null;
                _templateId = setting.WatermarkTemplateId;
            }
        }
    }
}
