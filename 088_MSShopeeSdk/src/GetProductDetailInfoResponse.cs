using MS.Shopee.Sdk.Enum;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Reply for one product's details. Warning can be set even when ProductInfo is present.
    /// </summary>
    public class GetProductDetailInfoResponse : Model.ErrorBase
    {
        /// <summary>
        /// 获取产品明细接口
        /// </summary>
        public ProductDetail ProductInfo { get; set; }
        /// <summary>
        /// 目前警告仅当体积计算错误时返回
        /// </summary>
        public string Warning { get; set; }
    }

    /// <summary>
    /// Full product record as mapped from the detail reply. Price, stock and images here describe
    /// the product as a whole, and per-variation values are in VariationInfos.
    /// </summary>
    public class ProductDetail 
    {
        /// <summary>
        /// 店铺ID
        /// </summary>
        public long ShopId { get; set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 产品状态
        /// https://open.shopee.com/documents?module=89&type=2&id=542&version=2
        /// </summary>
        public ShopeeProductStaeEnum Status { get; set; }
        /// <summary>
        /// 产品标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 产品描述
        /// </summary>
        public string Detail { get; set; }
        /// <summary>
        /// 产品类目
        /// </summary>
        public long CategoryId { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public double OriginalPrice { get; set; }
        /// <summary>
        /// 货币
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// 产品库存
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 产品SKUID
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 产品重量
        /// </summary>
        public double Weight { get; set; }
        /// <summary>
        /// 体积长
        /// </summary>
        public int PackageLength { get; set; }
        /// <summary>
        /// 体积宽
        /// </summary>
        public int PackageWidth { get; set; }
        /// <summary>
        /// 体积高
        /// </summary>
        public int PackageHeight { get; set; }
        /// <summary>
        /// 发货天数
        /// </summary>
        public int ShipToDays { get; set; }
        /// <summary>
        /// 尺码图表
        /// </summary>
        public string SizeChart { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// 是否含变种
        /// </summary>
        public bool IsVariation { get; set; }
        /// <summary>
        /// 产品类型
        /// 0：当前价格， 1：批发价格
        /// </summary>
        public ShopeeProductTypeEnum ProductType { get; set; }
        /// <summary>
        /// 商品总销售量
        /// </summary>
        public int Sales { get; set; }
        /// <summary>
        /// 浏览量
        /// </summary>
        public int Views { get; set; }
        /// <summary>
        /// 购买量
        /// </summary>
        public int Likes { get; set; }
        /// <summary>
        /// 评分
        /// </summary>
        public float RatingStar { get; set; }
        /// <summary>
        /// 评论数
        /// </summary>
        public int CmtCount { get; set; }
        /// <summary>
        /// 折扣ID
        /// </summary>
        public int DiscountId { get; set; }
        /// <summary>
        /// 变体
        /// 变体含有 颜色 尺码（3件，7件），不是变体只有颜色
        /// 变体个数最大为20 
        /// 当变体个数大于20  时
        /// </summary>
        public List<Model.VariationInfo> VariationInfos { get; set; }
        /// <summary>
        /// 产品图片最多包括9个图片url 第一张为封面_300X300
        /// </summary>
        public List<string> ImageUrls { get; set; }
        /// <summary>
        /// 属性类型
        /// </summary>
        public List<Model.AttributeInfo> AttributeInfos { get; set; }
        /// <summary>
        /// 物流
        /// </summary>
        public List<Model.LogisticsInfo> LogisticsInfos { get; set; }
        /// <summary>
        /// 批发信息
        /// </summary>
        public List<Model.WholesaleInfo> WholesaleInfos { get; set; }


        /// <summary>
        /// tier_variation
        /// </summary>
        public List<TierVariation> TierVariationInfo { get; set; }

        /// <summary>
        /// 是否多属性变体
        /// </summary>
        public bool IsTwotierItem { get; set; }

        /// <summary>
        /// Marks the product as a pre-order item. For such items ShipToDays is the relevant lead
        /// time.
        /// </summary>
        public bool IsPreOrder { get; set; }
    }

    /// <summary>
    /// One variation dimension and its options. The position of an option in Options is the value
    /// that a variation's TierIndex points to.
    /// </summary>
    public class TierVariation
    {
        /// <summary>
        /// 可变维度名称
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// 可变维度的选项
        /// </summary>
        public List<string> Options { get; set; }
    }
}
