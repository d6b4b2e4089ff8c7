using System.Collections.Concurrent;
using System.Linq;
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
