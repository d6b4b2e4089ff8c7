using System.Linq;
using JSON.GTA.Utilities;
using JSON.GTA.WatermarkTemplate;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// A watermark template picked by its id and kind: a common template or a promotion badge; the
    /// one of the other kind is null.
    /// </summary>
    public static class WatermarkTemplateDatasBLL
    {
        public static WatermarkSetting GetWatermarkSetting(int id, WatermarkType type)
        {
            return type == WatermarkType.common ? new WatermarkTemplateApi().GetWatermarkSettings().FirstOrDefault(s => s.Id == id) : null;
        }

        public static WatermarkPromotion GetWatermarkPromotion(int id, WatermarkType type)
        {
            return type == WatermarkType.marketing ? new MarketingWatermarkApi().GetList().FirstOrDefault(p => p.Id == id) : null;
        }
    }
}
