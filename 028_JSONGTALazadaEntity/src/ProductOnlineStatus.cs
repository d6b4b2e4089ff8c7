/*
 * Records a product's state on the platform as a byte from 0 to 6, each with a Display name. The
 * aliases below reuse these values, so a stored alias reads back as the same member as its target.
 */
using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Lazada.Entity
{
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
        [Display(Name = "审核不通过")]
        Rejected=6,
        // The names the business layer uses: the sync filters and the online-status search nodes.
        [Display(Name = "未知")]
        Empty = unknown,
        [Display(Name = "在线商品")]
        Live = Active,
        [Display(Name = "下架商品")]
        Inactive = InActive,
        [Display(Name = "审核中")]
        Pending = PendingQC,
        /// <summary>
        /// Live and Pass both equal Active (1), and OffShelf and Inactive both equal InActive (2).
        /// </summary>
        [Display(Name = "在线商品")]
        Pass = Active,
        [Display(Name = "审核不通过")]
        NotPass = Rejected,
        [Display(Name = "下架商品")]
        OffShelf = InActive,
        [Display(Name = "审核中")]
        WaitPublish = PendingQC,
        [Display(Name = "删除")]
        Delete = Deleted,
    }
}
