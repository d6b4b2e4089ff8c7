/*
 * Declares the enumerations that product records use to classify market images, image information
 * points, fixed square picture sizes, local and online product lifecycle states, SKU shelf state
 * and video kind. Most members carry a DataAnnotations Display attribute whose Name gives the
 * Chinese label to show for that value, while the numeric values are what get stored and compared.
 * MarketImageType and ProductPictureSize use byte storage; the other enums use the default int.
 * MarketImageType maps many alias names onto its two base values, so any of those names converts
 * to the same byte.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 图片类型
    /// </summary>
    public enum MarketImageType : byte
    {
        /// <summary>
        /// Values start at 1, so default(MarketImageType), which is 0, matches no named member and
        /// can show an unset image type.
        /// </summary>
        [Display(Name = "长图")]
        rectangular = 1,
        /// <summary>
        /// Only rectangular and square have Display attributes, so a label lookup through an alias
        /// name's field finds no attribute.
        /// </summary>
        [Display(Name = "方图")]
        square = 2,

        // The names the plug-in's pages give the two kinds (square ones 1:1, the others 3:4).
        One = square,
        /// <summary>
        /// Every alias from here on shares the byte value of square or rectangular. Parsing
        /// "Main11" or "DetailImage" therefore gives the same value as square, and code comparing
        /// values cannot tell the aliases apart.
        /// </summary>
        Main11 = square,
        Square = square,
        SquareCard = square,
        MainWhiteBackgroundImage = square,
        DetailImage = square,
        /// <summary>
        /// Main34 and the four names after it share the value 1 of rectangular. A switch over this
        /// enum can list only one case label per value, so a switch cannot have separate cases for
        /// two aliases.
        /// </summary>
        Main34 = rectangular,
        Distortion = rectangular,
        RectangWithProducts = rectangular,
        LandscapeWhiteBackgroundImage = rectangular,
        PictureBook = rectangular
    }
    /// <summary>
    /// 商品图片信息点类型
    /// </summary>
    public enum MarketImageInfoType
    {
        /// <summary>
        /// Unlike MarketImageType, this enum names 0 as None, so a default or unset field reads as
        /// None; it has no Display label.
        /// </summary>
        None = 0,
        /// <summary>
        /// 商品白底图
        /// </summary>
        [Display(Name = "白底图")]
        WhiteImage = 1,
        /// <summary>
        /// 商品场景图
        /// </summary>
        [Display(Name = "场景图")]
        MarketImage = 2
    }
    /// <summary>
    /// 商品图片尺寸,单个像素 
    /// </summary>
    public enum ProductPictureSize : byte
    {
        /// <summary>
        /// 60 × 60
        /// </summary>
        [Display(Name = "60 × 60")]
        One = 1,
        /// <summary>
        /// 80 × 80
        /// </summary>
        [Display(Name = "80 × 80")]
        Two = 2,
        /// <summary>
        /// 100 × 100
        /// </summary>
        [Display(Name = "100 × 100")]
        Three = 3,
        /// <summary>
        /// 120 × 120
        /// </summary>
        [Display(Name = "120 × 120")]
        Four = 4,
        /// <summary>
        /// 150 × 150
        /// </summary>
        [Display(Name = "150 × 150")]
        Five = 5,
        /// <summary>
        /// 300 × 300
        /// </summary>
        [Display(Name = "300 × 300")]
        Six = 6,
        /// <summary>
        /// 400 × 400
        /// </summary>
        [Display(Name = "400 × 400")]
        Seven = 7
    }
    /// <summary>
    /// 商品生命周期状态
    /// </summary>
    public enum ProductLocalStatus
    {
        /// <summary>与网上一致</summary>
        [Display(Name = "与网上一致")]
        None = 0,
        /// <summary>修改过</summary>
        [Display(Name = "修改过")]
        Changed = 1,
        /// <summary>草稿</summary>
        [Display(Name = "草稿")]
        Draft = 2,
        /// <summary>回收站</summary>
        [Display(Name = "回收站")]
        Delete = 3,
        /// <summary>发布失败</summary>
        [Display(Name = "发布失败")]
        PublishFail = 4,
        /// <summary>线上已删除</summary>
        [Display(Name = "线上已删除")]
        removed = 5,
        /// <summary>等待发布</summary>
        [Display(Name = "等待发布")]
        Waiting = 6,
        /// <summary>关联已发布</summary>
        [Display(Name = "关联已发布")]
        RelationPublished = 7,
        /// <summary>待发布</summary>
        [Display(Name = "待发布")]
        ToBeAnnounced = 8
    }
    /// <summary>
    /// 商品状态
    /// </summary>
    public enum ProductOnlineStatus
    {
        /// <summary>在线商品</summary>
        [Display(Name = "在线商品")]
        onSelling = 0,
        /// <summary>下架商品</summary>
        [Display(Name = "下架商品")]
        inactive = 1,
        /// <summary>审核中</summary>
        [Display(Name = "审核中")]
        auditing = 2,
        /// <summary>平台下架商品</summary>
        [Display(Name = "平台下架商品")]
        suspend = 3,
        /// <summary>其他状态</summary>
        [Display(Name = "其他")]
        Unknown = 4,
        /// <summary>待售</summary>
        [Display(Name = "待售")]
        forSale = 5,
        /// <summary>审核不通过</summary>
        [Display(Name = "审核不通过")]
        auditNotPassed = 6,
        /// <summary>售罄</summary>
        [Display(Name = "售罄")]
        soldOut = 7,
    }
    /// <summary>
    /// 商品SKU状态
    /// </summary>
    public enum ProductSkuStatus
    {
        /// <summary>上架</summary>
        [Display(Name = "上架")]
        active = 0,
        /// <summary>下架:</summary>
        [Display(Name = "下架:")]
        inactive = 1
    }
    /// <summary>
    /// 商品视频类型
    /// </summary>
    public enum ProductMediaType
    {
        /// <summary>
        /// 主图视频
        /// </summary>
        [Display(Name = "主图视频")]
        MAIN_IMAGE_VIDEO = 0,
    }
}
