using System.Collections.Generic;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 店铺的物流渠道
    /// </summary>
    public class ShopeeLogisticsInfo
    {
        public long LogisticsId { get; set; }

        public string LogisticName { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsCod { get; set; }

        public FeeType FeeType { get; set; }

        public Dimension ItemMaxDimension { get; set; }

        public WeightInfo WeightLimits { get; set; }

        public List<SizeInfo> Sizes { get; set; }
    }
}
