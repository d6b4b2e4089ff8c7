using MS.Shopee.Sdk.Enum;
using MS.Shopee.Sdk.Model;
using System;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 编辑商品返回实体
    /// </summary>
    public class EditProdocutResponse:ErrorBase
    {
        /// <summary>
        /// 返回商品信息
        /// </summary>
        public EditProductInfo ProductInfo { get; set; }
        /// <summary>
        /// 更新的商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 警告信息
        /// </summary>
        public string Warning { get; set; }

    }
    /// <summary>
    /// 商品信息
    /// </summary>
    public class EditProductInfo
    {
        /// <summary>
        /// 卖家店铺ID
        /// </summary>
        public long ShopId { get; set; }
        /// <summary>
        /// 如果项目不是变量，则是自定义的参考号。如果该项是一个变量，则它是一个 group referece 编号。
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 商品状态1、正常2.卖方删除3.由于违规而被屏蔽4.全部未通过5._回收站6.监视6中8.草稿9.重试
        /// </summary>
        public ShopeeProductStaeEnum Status { get; set; }
        /// <summary>
        /// 产品标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 产品详情
        /// </summary>
        public string Detail { get; set; }
        /// <summary>
        /// 产品价格单位
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// 此商品是否有变种
        /// </summary>
        public bool IsVariation { get; set; }
        /// <summary>
        /// 如果该项不变量。该值为价格，否则为品种最低价格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 商品库存（product表示所有分割库存总和，变量表示库存）
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public double Weight { get; set; }
        /// <summary>
        /// 类目ID
        /// </summary>
        public long CategoryId { get; set; }
        /// <summary>
        /// 产品原价
        /// </summary>
        public double OriginalPrice { get; set; }
        /// <summary>
        /// 销售量
        /// </summary>
        public int Sales { get; set; }
        /// <summary>
        /// 点击量
        /// </summary>
        public int Views { get; set; }
        /// <summary>
        /// 点赞数
        /// </summary>
        public int Likes { get; set; }
        /// <summary>
        /// 包裹的长度单位：厘米
        /// </summary>
        public int PackageLength { get; set; }
        /// <summary>
        /// 包裹的宽度单位：厘米
        /// </summary>
        public int PackageWidth { get; set; }
        /// <summary>
        /// 包裹的高度单位：厘米
        /// </summary>
        public int PackageHeight { get; set; }
        /// <summary>
        /// 从arranges到shipment的最大天数
        /// </summary>
        public int ShipToDays { get; set; }
        /// <summary>
        /// 产品类型，此字段仅适用于以美元市场 （us.shopee.com） 为目标的马来西亚卖家。0 - 新，1 - 二手
        /// </summary>
        public ShopeeProductTypeEnum ProductType { get; set; }
        /// <summary>
        /// 产品品种详情
        /// </summary>
        public List<VariationInfo> VariationInfos { get; set; }
        /// <summary>
        /// 产品的图片
        /// </summary>
        public List<string> ImageUrls { get; set; }
        /// <summary>
        /// 产品属性
        /// </summary>
        public List<AttributeInfo> AttributeInfos { get; set; }
        /// <summary>
        /// 产品的物流信息
        /// </summary>
        public List<LogisticsInfo> LogisticsInfos { get; set; }
        /// <summary>
        /// 批发信息
        /// </summary>
        public List<WholesaleInfo> WholesaleInfos { get; set; }
    }
}
