using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 订单选项卡状态
    /// </summary>        
    public enum MsOrderLocalState : byte
    {
        /// <summary>
        ///其它订单
        /// </summary>
        [Display(Name = "其它订单")]
        None = 0,
        /// <summary>
        /// 等待发货
        /// </summary>
        [Display(Name = "等待发货")]
        WaitSend = 1,
        /// <summary>
        /// 已发货
        /// </summary>
        [Display(Name = "已发货")]
        SendOff = 3,
    }
}
