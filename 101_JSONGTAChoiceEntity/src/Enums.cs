using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// The values are stored as a byte and numbered explicitly, so the numbers can be persisted or
    /// compared; All = 7 sits after the real states.
    /// </summary>
    public enum ChoiceCategoryName : byte
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 等待确认
        /// </summary>
        WaitConfirm = 1,
        /// <summary>
        /// 打包配送
        /// </summary>
        PackDelivery = 2,
        /// <summary>
        /// 等待揽件
        /// </summary>
        WaitCollect = 3,
        /// <summary>
        /// 已揽件
        /// </summary>
        CollectFinish = 4,
        /// <summary>
        /// 已撤销
        /// </summary>
        Canceled = 5,
        /// <summary>
        /// 库存预约
        /// </summary>
        ReserveWarehouse = 6,
        /// <summary>
        /// 所有
        /// </summary>
        All = 7,
        // The names the Choice part uses, each the category it means.
        Ordered = All,
        BackupInvoics = ReserveWarehouse,
        AllInvoices = All,
        PendingInvoices = WaitConfirm,
        PendingDelivery = PackDelivery,
        PendingReceipt = WaitCollect,
        AcceptTaskCompleted = CollectFinish,
        NoneLocal = None,
        ToBeSearchOrder = 16
    }
    /// <summary>
    /// The underlying type is the default int with implicit numbering from None = 0. Inserting a
    /// member in the middle would shift the stored values of those after it.
    /// </summary>
    public enum ChoiceLocalState
    {
        /// <summary>
        /// None carries no Display name, unlike the other members.
        /// </summary>
        None,
        /// <summary>
        /// 单据被修改过
        /// </summary>
        [Display(Name = "修改过")]
        Changed,
        /// <summary>
        /// 草稿箱
        /// </summary>
        [Display(Name = "草稿箱")]
        Draft,
        /// <summary>
        /// 回收站
        /// </summary>
        [Display(Name = "回收站")]
        Delete,
        /// <summary>
        /// 发布失败
        /// </summary>
        [Display(Name = "发布失败")]
        PublishFail,
        产品 = 5,
        无错 = 6,
        Collection = 7,
        OnSelling = 8,
        Saved = 9,
        // The names the Choice part uses.
        ProhibitedFail = 10
    }
    /// <summary>
    /// Numbering starts at 1, so a default value of 0 matches no named member.
    /// </summary>
    public enum ChoiceMarketImageType : byte
    {

        /// <summary>
        /// 长图
        /// </summary>
        [Display(Name = "长图")]
        rectangular = 1,
        /// <summary>
        /// 方图
        /// </summary>
        [Display(Name = "方图")]
        square = 2,
        三合一图片 = 3,
        有水印图 = 4,
        /// <summary>
        /// 店铺主图: an image type the product moving does not know
        /// </summary>
        ShopMainImage = 5,
        // The names the Choice part uses.
        Absent = 8,
        Discount,
        ImageOK
    }
}
