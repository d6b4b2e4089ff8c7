using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// The local tab an invoice is filed under.
    /// </summary>
    public enum DHOrderLocalStatus : byte
    {
        [Display(Name = "其它订单")]
        None = 0,
        [Display(Name = "等待发货")]
        WaitSend = 1,
        [Display(Name = "已发货")]
        SendOff = 3
    }
}
