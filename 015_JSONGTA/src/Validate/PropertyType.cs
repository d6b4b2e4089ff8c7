using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Validate
{
    /// <summary>
    /// Kinds of product fields that can be validated. Display names are not unique: several
    /// SystemProperty* members share the display name "系统属性必填", so the name alone cannot identify a
    /// member.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// 产品主图数量
        /// </summary>
        [Display(Name = "主图数量")]
        MainPicturesCount,

        /// <summary>
        /// 重量
        /// </summary>
        [Display(Name = "重量")]
        Weight,

        /// <summary>
        /// 类目
        /// </summary>
        [Display(Name = "分类")]
        Category,

        /// <summary>
        /// 运费模板
        /// </summary>
        [Display(Name = "运费模板")]
        FreightTemplate,

        /// <summary>
        /// 服务模板
        /// </summary>
        [Display(Name = "服务模板")]
        ServiceTemplate,

        /// <summary>
        /// 尺码模板
        /// </summary>
        [Display(Name = "尺码表")]
        SizeTemplate,

        /// <summary>
        /// 单位
        /// </summary>
        [Display(Name = "计量单位")]
        Unit,

        /// <summary>
        /// 详情模板
        /// </summary>
        [Display(Name = "详情描述")]
        DetailedDescription,

        /// <summary>
        /// 自定义属性
        /// </summary>
        [Display(Name = "产品自定属性数量")]
        CustomProperty,

        /// <summary>
        /// 产品分组
        /// </summary>
        [Display(Name = "产品分组")]
        Group,

        /// <summary>
        /// 包装尺寸（长）
        /// </summary>
        [Display(Name = "包装尺寸（长）")]
        Length,

        /// <summary>
        /// 包装尺寸（宽）
        /// </summary>
        [Display(Name = "包装尺寸（宽）")]
        Width,

        /// <summary>
        /// 包装尺寸（高）
        /// </summary>
        [Display(Name = "包装尺寸（高）")]
        Height,

        /// <summary>
        /// 包装尺寸（体积）
        /// </summary>
        [Display(Name = "包装尺寸（体积）")]
        Volume,

        /// <summary>
        /// 批发数量
        /// </summary>
        [Display(Name = "批发数量")]
        WholesaleQuantity,

        /// <summary>
        /// 批发折扣
        /// </summary>
        [Display(Name = "批发折扣")]
        WholesaleDiscount,

        /// <summary>
        /// 自定义计重数量
        /// </summary>
        [Display(Name = "自定义计重购买数量")]
        CustomWeightPurchaseQuantity,

        /// <summary>
        /// 自定义计重数量增加
        /// </summary>
        [Display(Name = "自定义计重数量增加")]
        CustomWeightAddUnitIncrease,

        /// <summary>
        /// 自定义计重重量增加
        /// </summary>
        [Display(Name = "自定义计重重量增加")]
        CustomWeightAddWeightIncrease,

        /// <summary>
        /// 打包销售数量
        /// </summary>
        [Display(Name = "打包销售数量")]
        PackageSalesQuantity,

        /// <summary>
        /// 系统属性
        /// </summary>
        [Display(Name = "系统属性")]
        SystemProperty,

        /// <summary>
        /// 系统属性数值类型
        /// </summary>
        [Display(Name = "系统属性数值类型")]
        SystemPropertyNumber,

        /// <summary>
        /// 系统属性字符类型
        /// </summary>
        [Display(Name = "系统属性字符类型")]
        SystemPropertyChar,
        /// <summary>
        /// 系统属性数值类型
        /// </summary>
        [Display(Name = "系统属性数值类型（必填）")]
        SystemPropertyNumberRequired,

        /// <summary>
        /// 系统属性字符类型
        /// </summary>
        [Display(Name = "系统属性字符类型（必填）")]
        SystemPropertyCharRequired,

        /// <summary>
        /// 系统属性(必选-自选)
        /// </summary>
        [Display(Name = "系统属性必填")]
        SystemPropertyRequiredSelect,

        /// <summary>
        /// 系统属性(必选-勾选)
        /// </summary>
        [Display(Name = "系统属性必填")]
        SystemPropertyRequiredCheck,

        /// <summary>
        /// 系统属性(勾选)
        /// </summary>
        [Display(Name = "系统属性必填")]
        SystemPropertyCheck,

        /// <summary>
        /// 系统属性(必选-勾选[多选]) 
        /// </summary>
        [Display(Name = "系统属性必选（多选）")]
        SystemPropertyChecks,

        /// <summary>
        /// 系统属性自定义属性名值
        /// </summary>
        [Display(Name = "自定义属性名称")]
        CustomPropertyName,

        /// <summary>
        /// 系统属性自定义属性字符值
        /// </summary>
        [Display(Name = "自定义属性值")]
        CustomPropertyValue,

        /// <summary>
        /// 规格属性字符类型
        /// </summary>
        [Display(Name = "规格属性字符类型")]
        SpecificationPropertyChar,

        /// <summary>
        /// 价格
        /// </summary>
        [Display(Name = "价格")]
        Price,

        /// <summary>
        /// 可售库存
        /// </summary>
        [Display(Name = "可售库存")]
        Stock,

        /// <summary>
        /// 商家编码
        /// </summary>
        [Display(Name = "商家编码")]
        SKU,

        /// <summary>
        /// 标题
        /// </summary>
        [Display(Name = "标题")]
        Title,

        /// <summary>
        /// 发货期
        /// </summary>
        [Display(Name = "发货期")]
        DeliveryDate,

        /// <summary>
        /// 区域调价
        /// </summary>
        [Display(Name = "区域调价")]
        QuotePriceDouble,

        /// <summary>
        /// 区域调价（按比例调价）
        /// </summary>
        [Display(Name = "区域调价（按比例调价）")]
        QuotePriceNumber,

        /// <summary>
        /// 自定义属性重复
        /// </summary>
        [Display(Name = "自定义属性重复")]
        CustomPropertyRepetition,

        /// <summary>
        /// 藏邮价
        /// </summary>
        [Display(Name = "价格(藏邮价)")]
        DiscountPrice
    }
}
