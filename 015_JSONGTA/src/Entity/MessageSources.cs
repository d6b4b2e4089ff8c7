using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 消息来源类型
    /// </summary>
    public enum MessageSources
    {
        /// <summary>
        /// 站内信
        /// </summary>
        [Display(Name = "站内信")]
        MsgCenter = 1,
        /// <summary>
        /// 订单留言
        /// </summary>
        [Display(Name = "订单留言")]
        OrderMsg = 2,
    }
}
