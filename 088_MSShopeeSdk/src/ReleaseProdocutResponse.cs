using MS.Shopee.Sdk.Enum;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Reply after a product is created. ProductId is the value to keep for later updates.
    /// </summary>
    public class ReleaseProdocutResponse : Model.ErrorBase
    {
        /// <summary>
        /// 以下字段返回SUCCEEDED
        /// </summary>
        public ReleaseProductInfo ProductInfo { get; set; }
        /// <summary>
        /// 成功创的产品Id
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 警告内容
        /// </summary>
        public string Warning { get; set; }
        /// <summary>
        /// 上传失败的图片
        /// </summary>
        public List<string> FailImage { get; set; }
    }

    /// <summary>
    /// Product as created. ShopId is a string here, although other replies use a long.
    /// </summary>
    public class ReleaseProductInfo
    {
        /// <summary>
        /// 店铺ID
        /// </summary>
        public string ShopId { get; set; }
        /// <summary>
        /// 产品SKU
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 产品状态
        /// </summary>
        public ShopeeProductStaeEnum Status { get; set; }
        /// <summary>
        /// 产品Title
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 产品说明
        /// </summary>
        public string Detail { get; set; }
        /// <summary>
        /// 货币类型
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// 含有变体
        /// </summary>
        public bool IsVariation { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 库存
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public double Weight { get; set; }
        /// <summary>
        /// 产品类目
        /// </summary>
        public long CategoryId { get; set; }
        /// <summary>
        /// 批发价格
        /// </summary>
        public double OriginalPrice { get; set; }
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
        /// 包裹长度
        /// </summary>
        public int PackageLength { get; set; }
        /// <summary>
        /// 包裹宽度
        /// </summary>
        public int PackageWidth { get; set; }
        /// <summary>
        /// 包裹高度
        /// </summary>
        public int PackageHeight { get; set; }
        /// <summary>
        /// 发货天数
        /// </summary>
        public int ShipToDays { get; set; }
        /// <summary>
        /// 产品评分(0-5)
        /// </summary>
        public float RatingStar { get; set; }
        /// <summary>
        /// 评价总数
        /// </summary>
        public int CmtCount { get; set; }
        /// <summary>
        /// 产品类型 CURRENT_PRICE当前价格| WHOLESALE 批发价格
        /// </summary>
        public ShopeeProductTypeEnum ProductType { get; set; }
        /// <summary>
        /// 变体
        /// </summary>
        public List<Model.VariationInfo> VariationInfos { get; set; }
        /// <summary>
        /// 图片集合
        /// </summary>
        public List<string> ImageUrls { get; set; }
        /// <summary>
        /// 属型集合
        /// </summary>
        public List<Model.AttributeInfo> AttributeInfos { get; set; }
        /// <summary>
        /// 物流集合
        /// </summary>
        public List<Model.LogisticsInfo> LogisticsInfos { get; set; }
        /// <summary>
        /// 批发定价数组
        /// </summary>
        public List<Model.WholesaleInfo> WholesaleInfos { get; set; }
    }
}
