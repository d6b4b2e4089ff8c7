using System;
using System.Collections.Generic;
using MS.Shopee.Sdk.Enum;

namespace MS.Shopee.Sdk.Model
{
    /// <summary>
    /// Product record shared across listing calls. Price and OriginalPrice are in Currency; Weight
    /// is in kilograms and the package sizes are whole centimetres.
    /// </summary>
    public class ShopeeProductInfo
    {
        /// <summary>
        /// The shopee store ID for the original item to be copied
        /// </summary>
        public long ShopId { get; set; }

        /// <summary>
        /// The shopee product  ID for the original item to be copied
        /// </summary>
        public long ProductId { get; set; }

        /// <summary>
        /// 商品状态
        /// </summary>
        public ShopeeProductStaeEnum Status { get; set; }

        /// <summary>
        /// 商品标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 商品描述
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// 商品分类ID
        /// </summary>
        public long CategoryId { get; set; }

        /// <summary>
        /// 商品价格 SKU的价格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 商品原价 市场价格
        /// </summary>
        public double OriginalPrice { get; set; }

        /// <summary>
        /// The currency of Price and OriginalPrice
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// 库存 商品总库存
        /// </summary>
        public Int32 Stock { get; set; }

        /// <summary>
        /// 商品SKU属性 SKU编号
        /// </summary>
        public string Sku { get; set; }

        /// <summary>
        /// 运输重量,单位kg
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// 包裹长度 单位cm
        /// </summary>
        public int PackageLength { get; set; }

        /// <summary>
        /// 包裹宽度 单位cm
        /// </summary>
        public int PackageWidth { get; set; }

        /// <summary>
        /// 包裹高度 单位cm
        /// </summary>
        public int PackageHeight { get; set; }

        /// <summary>
        /// Dispatch Days.
        /// </summary>
        public int ShipToDays { get; set; }

        /// <summary>
        /// The chart used to indicate the product size.
        /// </summary>
        public string SizeChart { get; set; }

        /// <summary>
        /// Create Time
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Update Time
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// True, if the product is variations.
        /// </summary>
        public bool IsVariation { get; set; }

        /// <summary>
        /// Product type (NORMAL, PRE_ORDER, PENDING)
        /// </summary>
        public ShopeeProductTypeEnum ProductType { get; set; }

        #region 非Api参数
        /// <summary>
        /// 销量
        /// </summary>
        public int Sales { get; set; }

        /// <summary>
        /// 浏览量
        /// </summary>
        public int Views { get; set; }

        /// <summary>
        /// 点赞数
        /// </summary>
        public int Likes { get; set; }
        #endregion

        /// <summary>
        /// 颜色型号列表
        /// </summary>
        public List<VariationInfo> VariationInfos { get; set; }

        /// <summary>
        /// 商品图片链接列表
        /// </summary>
        public List<string> ImageUrls { get; set; }

        /// <summary>
        /// Attribute list
        /// </summary>
        public List<AttributeInfo> AttributeInfos { get; set; }

        /// <summary>
        /// Logistic list
        /// </summary>
        public List<LogisticsInfo> LogisticsInfos { get; set; }

        /// <summary>
        /// 商品打包出售信息
        /// </summary>
        public List<WholesaleInfo> WholesaleInfos { get; set; } 
    }
}
