using MS.Shopee.Sdk.Enum;
using MS.Shopee.Sdk.Model;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 发布请求参数
    /// </summary>
    public class ReleaseProdocutRequest
    {
        /// <summary>
        /// 产品所属目录的ID
        /// </summary>
        public long CategoryId { get; set; }
        /// <summary>
        /// 产品名称（不包括表情符号字符）
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 商品说明（不支持表情符号字符）
        /// </summary>
        public string Detail { get; set; }
        /// <summary>
        /// 产品价格（如果变体为空，此字段为必填项）；
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 产品库存（如果变化为空，此栏位为必选项）
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 店铺自定义的SKU，如果不提供参数，则商品不支持变体。共支持50个字母数字字符
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 产品重量（以千克为单位）
        /// </summary>
        public double Weight { get; set; }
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
        /// 是否开启预订，要使用预订ShipToDays.则ShipToDays必须大于2
        /// </summary>
        public bool IsPreorder { get; set; }
        /// <summary>
        /// 尺码表的图片URL
        /// </summary>
        public string SizeChart { get; set; }
        /// <summary>
        /// 产品类型，此字段仅适用于以美元市场 （us.shopee.com） 为目标的马来西亚卖家。0 - 新，1 - 二手
        /// </summary>
        public ShopeeProductTypeEnum ProductType { get; set; }
        /// <summary>
        /// 变种信息（如果变种为空，此栏位为必选项）
        /// </summary>
        public List<VariationRelease> VariationInfos { get; set; }
        /// <summary>
        /// 图片Url列表
        /// </summary>
        public List<string> ImageUrls { get; set; }
        /// <summary>
        /// 产品属性信息（同样，在提交之前调用g e t _ at t r i b u t es v1 ：console/v 1 来验证属性，因为每个shopee类别都有自己的属性）
        /// </summary>
        public List<Attribute> AttributeInfos { get; set; }
        /// <summary>
        /// 产品的物流信息
        /// </summary>
        public List<Logistics> LogisticsInfos { get; set; }
        /// <summary>
        /// 批发信息
        /// </summary>
        public List<WholesaleInfo> WholesaleInfos { get; set; }

    }
    /// <summary>
    /// A category attribute value to submit. The AttrId values come from the category's attribute
    /// list.
    /// </summary>
    public class Attribute
    {
        /// <summary>
        /// 产品属性ID
        /// </summary>
        public long AttrId { get; set; }
        /// <summary>
        /// 产品属性值
        /// </summary>
        public string AttrValue { get; set; }
    }
    /// <summary>
    /// The logistics channel setting for a product. SizeId is nullable so it can be left out for
    /// channels whose delivery type is not by size.
    /// </summary>
    public class Logistics
    {
        /// <summary>
        /// 物流渠道ID
        /// </summary>
        public long LogisticsId { get; set; }
        /// <summary>
        /// 此物流服务是否已启用
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 运费设置。如果该字段为空，则系统将根据运输目标和服务代码填充该字段。
        /// </summary>
        public double ShippingFee { get; set; }
        /// <summary>
        /// 大小ID，如果物流渠道配送类型为Size，则此栏位必填
        /// </summary>
        public long? SizeId { get; set; }
        /// <summary>
        /// 是否免运费
        /// </summary>
        public bool IsFree { get; set; }
    }
    /// <summary>
    /// A named variation used when releasing a product. It is needed when Price and Stock are not
    /// given at product level.
    /// </summary>
    public class VariationRelease
    {
        /// <summary>
        /// 變種名稱
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 變種項目的庫存
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 變種項目的價格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 如果您想將物料的變更報告為商店特有的商品 ID（SKU），則為0 - 50 個字母文數字字元。 sku 格式解釋: https://seller.shopee.tw/faqs/1102/zh-hant
        /// </summary>
        public string Sku { get; set; }
    }
}
