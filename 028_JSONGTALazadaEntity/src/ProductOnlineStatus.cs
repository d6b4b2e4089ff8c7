using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// Product status on the marketplace. Zero is used for an unknown or unmapped status.
    /// </summary>
    public enum ProductOnlineStatus : byte
    {
        [Display(Name = "未知")]
        unknown=0,
        [Display(Name = "在线商品")]
        Active=1,
        [Display(Name = "下架商品")]
        InActive=2,
        [Display(Name = "审核中")]
        PendingQC=3,
        [Display(Name = "平台下架商品")]
        Suspended=4,
        [Display(Name = "删除")]
        Deleted=5,
    }
}
