using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 图片上传类型选择
    /// </summary>
    public enum SelectImageType
    {
        /// <summary>
        /// 本地图片上传
        /// </summary>
        [Display(Name = "本地上传")]
        Local = 0,
        /// <summary>
        /// 网上图片上传
        /// </summary>
        [Display(Name = "网络上传")]
        Online,
        /// <summary>
        /// 网上空间图片
        /// </summary>
        OnlineBank,
        /// <summary>
        /// 图片银行
        /// </summary>
        [Display(Name = "图片银行")]
        OnlineBankNoPoroductImage,
        /// <summary>
        /// 从列表引入
        /// </summary>
        [Display(Name = "引用产品图片")]
        ProductImage,
        /// <summary>
        /// 网络图片地址
        /// </summary>
        Client,
        [Display(Name = "店铺图片")]
        ShopConfig,
        [Display(Name = "原图库")]
        OriginImageGallery,
        [Display(Name = "全部")]
        All,
        AllCustom,
        [Display(Name = "本地图片")]
        FromLocalImages,
        [Display(Name = "网络图片")]
        WebImage,
        [Display(Name = "搜索图片")]
        SearchImage,
        // The names the Shopee pages use.
        Web = Online,
        LocalUri = Local,
        OnlineUri = Online,
        SelectLocalImage = Local,
        SelectOnlineImage = Online,
        OnlineURIAndCopy = OnlineBank,
        // The names the Choice part uses.
        LocalImage = Local,
        Computer = Local,
        OnLine = Online,
        NetworkSelectImage = Online,
        FromOnlineImages = Online,
        OnlineImageBank = OnlineBank,
        FromImagesBank = OnlineBank,
        Gallery = OriginImageGallery,
        FromKuaiDiImages = OriginImageGallery,
        CertificationParam = ProductImage
    }
}
