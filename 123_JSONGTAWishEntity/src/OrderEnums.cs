using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// The local tab an invoice is filed under.
    /// </summary>
    public enum WishOrderLocalStatus : byte
    {
        [Display(Name = "其它订单")]
        None = 0,
        [Display(Name = "等待发货")]
        WaitSend = 1,
        [Display(Name = "处理中")]
        Processing = 2,
        [Display(Name = "已发货")]
        SendOff = 3,
        [Display(Name = "已完成")]
        Finish = 4
    }

    /// <summary>
    /// Whether the invoice's orders share one delivery address.
    /// </summary>
    public enum AddressIsConsistentEunm : byte
    {
        Consistent,
        Inconsistent
    }
}
