using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.DetailsTemplate
{
    /// <summary>
    /// 模板类型，纯文本、纯图、驾驶文本驾驶图
    /// </summary>
    public enum TemplateType
    {
        /// <summary>
        /// 产品属性
        /// </summary>
        [Display(Name = "产品属性")]
        ProductAttribute = 0,
        /// <summary>
        /// 营销模块
        /// </summary>
        [Display(Name = "营销活动")]
        MarketingCampaign = 1,
        /// <summary>
        /// 尺码表
        /// </summary>
        [Display(Name = "尺码表")]
        SizeImage = 2,
        /// <summary>
        /// 纯文本模板
        /// </summary>
        [Display(Name = "富文本")]
        Html,
        /// <summary>
        /// 文字
        /// </summary>
        [Display(Name = "文字")]
        Text,
        /// <summary>
        /// 纯图模板
        /// </summary>
        [Display(Name = "图片")]
        Image,
        /// <summary>
        /// 加载图文模板
        /// </summary>
        [Display(Name = "图文")]
        TextImage,
        /// <summary>
        /// 主图
        /// </summary>
        [Display(Name = "主图")]
        MasterImage,
        /// <summary>
        /// 规格图
        /// </summary>
        [Display(Name = "规格图")]
        SpecificationsFigure,
    }
}
