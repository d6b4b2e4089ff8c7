using System.Collections.Concurrent;
using JSON.GTA.Entity;
using JSON.GTA.WatermarkTemplate;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// A shop's default watermark choice (template, type, auto-watermark, which pictures), read
    /// once per shop from the watermark server; Setting is null when the shop has none.
    /// </summary>
    public class WatermarkTemplateDefaultBLL
    {
        private static readonly ConcurrentDictionary<long, WatermarkTemplateDefaultBLL> _instances = new ConcurrentDictionary<long, WatermarkTemplateDefaultBLL>();

        private readonly OnlineShop _shop;

        private WatermarkTemplateDefaultBLL(OnlineShop shop)
        {
            _shop = shop;
            Reload();
        }

        /// <summary>Reads the shop's default choice again, after it was changed.</summary>
        public void Reload()
        {
            Setting = new WatermarkTemplateApi().GetDefaultWatermarkSetting((int)_shop.ShopId);
        }

        public WatermarkSettingDefault Setting { get; private set; }

        public static WatermarkTemplateDefaultBLL EnsureInstance(OnlineShop shop)
        {
            return _instances.GetOrAdd(shop.ShopId, id => new WatermarkTemplateDefaultBLL(shop));
        }
    }
}
