using System.Linq;
using JSON.GTA.Utilities;
using JSON.GTA.WatermarkTemplate;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// A watermark template picked by its id and kind: a common template or a promotion badge; the
    /// one of the other kind is null. Its one instance lists the marketing templates.
    /// </summary>
    public class WatermarkTemplateDatasBLL
    {
        private static readonly WatermarkTemplateDatasBLL _instance = new WatermarkTemplateDatasBLL();

        private WatermarkTemplateDatasBLL()
        {
        }

        public static WatermarkTemplateDatasBLL EnsureInstance()
        {
            return _instance;
        }

        /// <summary>The account's marketing watermark templates, read from the server each time.</summary>
        public WatermarkPromotion[] WatermarlTemplatDatas
        {
            get { return new MarketingWatermarkApi().GetList()?.ToArray() ?? new WatermarkPromotion[0]; }
        }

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
