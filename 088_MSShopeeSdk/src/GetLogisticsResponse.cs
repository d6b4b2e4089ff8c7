using MS.Shopee.Sdk.Enum;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Reply for the list of logistics channels available to the shop.
    /// </summary>
    public class GetLogisticsResponse : Model.ErrorBase
    {
        /// <summary>
        /// 物流信息
        /// </summary>
        public List<LogisticsInfos> LogisticsInfos { get; set; }
    
    }

    /// <summary>
    /// One logistics channel. Sizes, WeightLimits and ItemMaxDimension are the limits a package
    /// must fit before this channel can be chosen.
    /// </summary>
    public class LogisticsInfos
    {
        /// <summary>
        /// 物流ID
        /// </summary>
        public long LogisticsId { get; set; }
        /// <summary>
        /// 物流名称
        /// </summary>
        public string LogisticName { get; set; }
        /// <summary>
        /// 是否支持货到付款
        /// </summary>
        public bool IsCod { get; set; }
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 费用类型
        /// CUSTOM_PRICE=卖家自己提供运费
        ///SIZE_PRICE=物流产品无重量范围,快递公司根据体积收费
        ///WEIGHT_PRICE=物流产品无体积范围,快递公司根据重量收费
        ///MIX_PRICE=物流产品既有重量范围,也有体积范围,快递公司综合考虑重量和体积收费
        /// </summary>
        public FeeTypeEnum FeeType { get; set; }
        /// <summary>
        /// 各物流的尺寸限制情况
        /// </summary>
        public List<SizeInfo> Sizes { get; set; }
        /// <summary>
        /// 重量限制
        /// </summary>
        public WeightInfo WeightLimits { get; set; }
        /// <summary>
        /// 最大长宽高
        /// </summary>
        public Dimension ItemMaxDimension { get; set; }
    }
    /// <summary>
    /// 物流下尺寸限制信息
    /// </summary>
    public class SizeInfo
    {
        /// <summary>
        /// 长宽高内尺寸限制ID，同时也是运费计算的唯一ID
        /// </summary>
        public long SizeId { get; set; }
        /// <summary>
        /// 体积名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 默认运费，卖家不提供运费时可使用 
        /// </summary>
        public double DefaultPrice { get; set; }
    }

    /// <summary>
    /// 重量限制信息
    /// </summary>
    public class WeightInfo
    {
        /// <summary>
        /// 重量限制上限，单位为kg
        /// </summary>
        public double MaxWeight { get; set; }
        /// <summary>
        /// 重量限制下限，单位为kg
        /// </summary>
        public double MinWeight { get; set; }
    }

    /// <summary>
    /// 最大长宽高
    /// </summary>
    public class Dimension
    {
        /// <summary>
        /// 高
        /// </summary>
        public float Height { get; set; }
        /// <summary>
        /// 宽
        /// </summary>
        public float Width { get; set; }
        /// <summary>
        /// 长
        /// </summary>
        public float Length { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
    }
}
