using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// Oss命名空间名称
    /// </summary>
    public enum OssBucketName : byte
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 存储离线管理
        /// </summary>
        [Display(Name = "gta-product")]
        OffineProduct,
        /// <summary>
        /// 存储定时任务
        /// </summary>
        [Display(Name = "gta-product-timing")]
        TimingProduct,
        /// <summary>
        /// 存储图片加水印
        /// </summary>
        [Display(Name = "gta-img")]
        Watermark,
        /// <summary>
        /// 白底图存储地方
        /// </summary>
        [Display(Name = "gta-imgsc")]
        WhiteFigure,
        /// <summary>
        /// 库存管理
        /// </summary>
        [Display(Name = "gta-inventory")]
        GtaInventory,
        /// <summary>
        /// 产品图片
        /// </summary>
        [Display(Name = "product-images")]
        product_images,
        /// <summary>
        /// 商品视频
        /// </summary>
        [Display(Name = "gta-video")]
        Video
    }
}
