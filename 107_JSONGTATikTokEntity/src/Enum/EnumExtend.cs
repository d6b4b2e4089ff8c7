using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.TikTok.Entity.Enum
{
    /// <summary>
    ///  '属性值类型'
    /// </summary>
    public enum TikTokAttributeTypeEnum
    {
        /// <summary>
        /// 未指定
        /// </summary>
        [Description("未指定")]
        UNSPECIFIED = 0,
        /// <summary>
        /// 关键属性
        /// </summary>
        [Description("关键属性")]
        KEY_PROPERTY = 1,
        /// <summary>
        /// 销售属性
        /// </summary>
        [Description("销售属性")]
        SALES_PROPERTY = 2,
        /// <summary>
        /// 产品属性
        /// </summary>
        [Description("产品属性")]
        PRODUCT_PROPERTY = 3,
        /// <summary>
        /// 相对属性
        /// </summary>
        [Description("相对属性")]
        RELATIVE_PROPERTY = 4,
        /// <summary>
        /// 文本
        /// </summary>
        [Description("文本")]
        STRING = 5,
        /// <summary>
        /// 整数
        /// </summary>
        [Description("整数")]
        INTEGER = 6,
        /// <summary>
        /// 小数
        /// </summary>
        [Description("小数")]
        FLOAT = 7,
        /// <summary>
        /// 是否
        /// </summary>
        [Description("是否")]
        BOOLEAN = 8
    }
    /// <summary>
    /// 商品标识码类型
    /// </summary>
    public enum TikTokIdentifierCodeTypeEnum
    {
        /// <summary>
        /// 国际物品编码
        /// </summary>
        [Description("GTIN")]
        GTIN = 1,
        /// <summary>
        /// 欧洲物品编号
        /// </summary>
        [Description("EAN")]
        EAN = 2,
        /// <summary>
        /// 通用产品代码
        /// </summary>
        [Description("UPC")]
        UPC = 3,
        /// <summary>
        /// 国际标准书号
        /// </summary>
        [Description("ISBN")]
        ISBN = 4
    }
    /// <summary>
    /// 保修期
    /// </summary>
    public enum TikTokWarrantyPeriodEnum
    {
        /// <summary>
        /// 4周
        /// </summary>
        [Description("4周")]
        FourWeeks = 1,
        /// <summary>
        /// 2月
        /// </summary>
        [Description("2个月")]
        TwoMonths = 2,
        /// <summary>
        /// 3月
        /// </summary>
        [Description("3个月")]
        ThreeMonths = 3,
        /// <summary>
        /// 4月
        /// </summary>
        [Description("4个月")]
        FourMonths = 4,
        /// <summary>
        /// 5月
        /// </summary>
        [Description("5个月")]
        FiveMonths = 5,
        /// <summary>
        /// 6月
        /// </summary>
        [Description("6个月")]
        SixMonths = 6,
        /// <summary>
        /// 7月
        /// </summary>
        [Description("7个月")]
        SevenMonths = 7,
        /// <summary>
        /// 8月
        /// </summary>
        [Description("8个月")]
        EightMonths = 8,
        /// <summary>
        /// 9月
        /// </summary>
        [Description("9个月")]
        NineMonths = 9,
        /// <summary>
        /// 10月
        /// </summary>
        [Description("10个月")]
        TenMonths = 10,
        /// <summary>
        /// 11月
        /// </summary>
        [Description("11个月")]
        ElevenMonths = 11,
        /// <summary>
        /// 12月
        /// </summary>
        [Description("12个月")]
        TwelveMonths = 12,
        /// <summary>
        /// 2年
        /// </summary>
        [Description("2年")]
        TwoYears = 13,
        /// <summary>
        /// 3年
        /// </summary>
        [Description("3年")]
        ThreeYears = 14,
        /// <summary>
        /// 1周
        /// </summary>
        [Description("1周")]
        OneWeeks = 15,
        /// <summary>
        /// 2周
        /// </summary>
        [Description("2周")]
        TwoWeeks = 16,
        /// <summary>
        /// 18月
        /// </summary>
        [Description("18个月")]
        EighteenMonths = 17,
        /// <summary>
        /// 4年
        /// </summary>
        [Description("4年")]
        FourYears = 18,
        /// <summary>
        /// 5年
        /// </summary>
        [Description("5年")]
        FiveYears = 19,
        /// <summary>
        /// 10年
        /// </summary>
        [Description("10年")]
        TenYears = 20,
        /// <summary>
        /// 终身保修
        /// </summary>
        [Description("终身保修")]
        LifetimeWarranty = 21,
        /// <summary>
        /// 无保修
        /// </summary>
        [Description("无保修")]
        NO_WARRANTY = 22,
        /// <summary>
        /// 少于3个月
        /// </summary>
        [Description("少于3个月")]
        LESS_THAN_3_MONTHS = 23,
        /// <summary>
        /// 少于6个月
        /// </summary>
        [Description("少于6个月")]
        LESS_THAN_6_MONTHS = 24,
        /// <summary>
        /// 15个月
        /// </summary>
        [Description("15个月")]
        FIFTEEN_MONTHS = 25,
        /// <summary>
        /// 1年半
        /// </summary>
        [Description("1年半")]
        ONE_AND_A_HALF_YEARS = 26,
        /// <summary>
        /// 少于2年
        /// </summary>
        [Description("少于2年")]
        LESS_THAN_TWO_YEARS = 27,
        /// <summary>
        /// 7年
        /// </summary>
        [Description("7年")]
        SEVEN_YEARS = 28,
        /// <summary>
        /// 10年以上
        /// </summary>
        [Description("10年以上")]
        OVER_TEN_YEARS = 29,
    }
    /// <summary>
    /// 豁免理由类型
    /// </summary>
    public enum ExemptionReasonType
    {
        /// <summary>
        /// 品牌或制造商不提供GTIN
        /// </summary>
        [Display(Name = "品牌或制造商不提供GTIN")]
        type1 = 1,
        /// <summary>
        /// 没有GTIN的通用或非品牌产品
        /// </summary>
        [Display(Name = "没有GTIN的通用或非品牌产品")]
        type2 = 2,
        /// <summary>
        /// 一批同类出售的产品
        /// </summary>
        [Display(Name = "一批同类出售的产品")]
        type3 = 3,
        /// <summary>
        /// 不带GTIN的产品
        /// </summary>
        [Display(Name = "不带GTIN的产品")]
        type4 = 4
    }
    /// <summary>
    /// 品牌授权状态
    /// </summary>
    public enum TikTokBrandAuthStatus
    {
        /// <summary>
        /// 未授权
        /// </summary>
        [Description("未授权")]
        Unauthorized = 1,
        /// <summary>
        /// 已授权
        /// </summary>
        [Description("已授权")]
        Authorized = 2,
        /// <summary>
        /// 自定义添加（如无品牌）
        /// </summary>
        [Description("自定义")]
        CustomAdded = 3
    }
    /// <summary>
    /// 图片类型
    /// </summary>
    public enum TikTokImageType
    {
        /// <summary>
        /// 产品图片
        /// </summary>
        [Display(Name = "产品图片")]
        Prodcut = 1,
        /// <summary>
        /// 描述图片
        /// </summary>
        [Display(Name = "描述图片")]
        Description = 2,
        /// <summary>
        /// 属性图片
        /// </summary>
        [Display(Name = "属性图片")]
        Attribute = 3,
        /// <summary>
        /// 认证图片
        /// </summary>
        [Display(Name = "认证图片")]
        Certifications = 4,
        /// <summary>
        /// 尺寸图片
        /// </summary>
        [Display(Name = "尺寸图片")]
        SiztChart = 5
    }
}
