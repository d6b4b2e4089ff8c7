using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 下载水印
    /// </summary>
    public enum DownLoadWatermark
    {
        /// <summary>
        /// 所有图片
        /// </summary>
        [Display(Name = "所有图片")]
        All,
        /// <summary>
        /// 主图
        /// </summary>
        [Display(Name = "主图")]
        pImg = 1,
        /// <summary>
        /// sku图片
        /// </summary>
        [Display(Name = "SKU图")]
        sImg,
        /// <summary>
        /// 详情描述图片
        /// </summary>
        [Display(Name = "详情图")]
        dImg,
        /// <summary>
        /// 首图
        /// </summary>
        [Display(Name = "首图")]
        FirstPImg,
        /// <summary>
        /// 尺码表
        /// </summary>
        [Display(Name = "尺寸图")]
        sizeImg,
        /// <summary>
        /// 规格图
        /// </summary>
        [Display(Name = "规格图")]
        sImg1,
        /// <summary>
        /// 简描图
        /// </summary>
        [Display(Name = "简要描述图")]
        bdImg,
        /// <summary>
        /// 营销图
        /// </summary>
        [Display(Name = "营销图")]
        MImg,
        /// <summary>
        /// 色卡
        /// </summary>
        [Display(Name = "色卡")]
        ColourAtla,
        /// <summary>
        /// 本地图册图片
        /// </summary>
        [Display(Name = "本地图片")]
        LocalImg = 100,

        // Image kinds the product pages pick pictures by.
        [Display(Name = "无水印")]
        NoWatermark,
        [Display(Name = "SKU图")]
        SKU,
        [Display(Name = "WebP图")]
        WebpImage,
        [Display(Name = "自定义水印")]
        UserDefinedWatermark,
        [Display(Name = "其他")]
        Others,
        [Display(Name = "Logo")]
        Logo,
        [Display(Name = "水印Logo")]
        WaterLogo,
        [Display(Name = "风格水印")]
        StyleMark,

        // The names the Shopee part uses.
        Images = pImg,
        ProvideImg = pImg,
        MainImage = FirstPImg,
        MainImg = FirstPImg,
        SizeChart = sizeImg,
        Variation = sImg,
        VariationImg = sImg,
        // The Choice part's download options: images with or without watermark, and its image groups.
        NoWatermarkProductImage = 101,
        WithWatermarkProductImage,
        WithWatermarkSkuImage,
        NoWatermarkDescribeImage,
        mizhu,
        MarketImage,
        AttrImage,
        AttrMarketImage,
        ParameterImage,
        DetailImage,
        Description,
        // The names the Shopee product page uses.
        Image = pImg,
        Detail = dImg,
        // The names the Choice part uses.
        MainWatermark = WithWatermarkProductImage,
        // Choice download options no other file gives: numbers of their own (not those of the SKU,
        // description and first-picture options).
        MainSuitWatermark = 112,
        SuitWatermark,
        OnlyShareWatermark
    }
}
