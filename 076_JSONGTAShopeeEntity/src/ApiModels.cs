using System;
using System.Collections.Generic;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 商品的规格与变种（API 读回）
    /// </summary>
    public class ProductVariationInfo
    {
        public List<ShopeeVariationAttr> VariationAttrs { get; set; }

        public List<ShopeeVariation> ShopeeVariations { get; set; }
    }

    /// <summary>
    /// 变种的更新或新增内容
    /// </summary>
    public class ProductVariationUpdateInfo
    {
        public long ModelId { get; set; }

        public string Sku { get; set; }

        public double Price { get; set; }

        public int Stock { get; set; }

        public List<int> TierIndex { get; set; }
    }

    /// <summary>
    /// 区间
    /// </summary>
    public class Interval
    {
        public int Min { get; set; }

        public int Max { get; set; }
    }

    /// <summary>
    /// 类目的发货天数限制
    /// </summary>
    public class DtsLimitResult
    {
        /// <summary>
        /// 不预购的发货天数
        /// </summary>
        public int NonPreDay { get; set; }

        /// <summary>
        /// 预购的发货天数区间
        /// </summary>
        public Interval DtsLimit { get; set; }
    }

    /// <summary>
    /// 全球商品同步到站点店铺的字段
    /// </summary>
    public class CnscProductSyncFieldModel
    {
        public long ShopId { get; set; }

        public string ShopRegion { get; set; }

        public bool Ccategory { get; set; }

        public bool DaysToShip { get; set; }

        public bool MediaInformation { get; set; }

        public bool NameAndDescription { get; set; }

        public bool Price { get; set; }

        public bool TierVariationNameAndOption { get; set; }
    }

    /// <summary>
    /// 定时发布的产品
    /// </summary>
    public class OfflineProduct : NotifyPropertyBase
    {
        public int Id { get; set; }

        public long ProductId { get; set; }

        public string Title { get; set; }

        public string Image { get; set; }

        public double Price { get; set; }

        public OfflineCategory ReleaseTaskStatus { get; set; }

        public DateTime ScheduledTime { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public bool IsDelete { get; set; }

        public long TargetShopIdentity { get; set; }

        public string TargetShopRegion { get; set; }
    }
}
