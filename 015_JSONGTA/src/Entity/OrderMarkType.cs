using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 订单标记类型
    /// </summary>
    public enum OrderMarkType
    {
        /// <summary>
        /// 默认
        /// </summary>
        [Display(Name = "无")]
        None = 0x00,
        /// <summary>
        /// 已税订单
        /// </summary>
        [Display(Name = "已税")]
        Taxed = 0x01,
        /// <summary>
        /// 未税订单
        /// </summary>
        [Display(Name = "未税")]
        NoTexed = 0x02,
    }
}
