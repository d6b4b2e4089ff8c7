using MS.Shopee.Sdk.Enum;
using MS.Shopee.Sdk.Model;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 编辑修改商品
    /// </summary>
    public class EditProdocutRequest
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 商品所属目录的 ID.获得可接受类别： s h o p e / g e t _ c at ego r i e s v1 ：console/v1/ 获得属性：g e t _ at t r i b u t esv1 :console/v1/:获得物流渠道：l o g i s t i c s / c h an n e l _ l i s tv1 ：console/v1/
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
        /// 店铺自定义的SKU，如果不提供参数，则商品不支持变体。共支持50个字母数字字符
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 产品重量以千克为单位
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
        /// 是否Shopee开启预订，要使用预订 ShipToDays 则必须大于2
        /// </summary>
        public bool IsPreOrder { get; set; }
        /// <summary>
        /// 尺码表的图片url
        /// </summary>
        public string SizeChart { get; set; }
        /// <summary>
        /// 产品类型，此字段仅适用于以美元市场 （us.shopee.com） 为目标的马来西亚卖家。0 - 新，1 - 二手
        /// </summary>
        public ShopeeProductTypeEnum ProductType { get; set; }
        /// <summary>
        /// 变种信息（如果variation_tier_index为空，则此字段为必需)
        /// </summary>
        public List<VariationEdit> VariationInfos { get; set; }
        /// <summary>
        /// 产品属性信息（用于更新产品的属性，所有必需的属性都必须有值。在提交之前先调用 g e t _ at t r i b u t es to v e r i f yv 1 as 每个 s h o pe e 类别有不同的属性）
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
    /// 变体信息
    /// </summary>
    public class VariationEdit : Variation
    {
        /// <summary>
        /// 变体名称,示例值：红色, L, 蓝色
        /// </summary>
        public string Name { get; set; }
    }
}
