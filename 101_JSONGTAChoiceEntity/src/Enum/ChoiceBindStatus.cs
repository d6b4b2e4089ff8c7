/*
 * Binding states of goods, stored as a byte.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity.Enum
{
    /// <summary>
    /// 货品绑定状态
    /// </summary>
    public enum ChoiceBindStatus : byte
    {
        [Display(Name = "未绑定")]
        UnBind = 1,

        [Display(Name = "已绑定")]
        Binded = 2,

        [Display(Name = "解绑待审核")]
        Audit = 3,

        [Display(Name = "审核拒绝")]
        AuditReject= 4,

        [Display(Name = "删除")]
        Delete = 5,

        [Display(Name = "合并")]
        Merge = 6,
        /// <summary>
        /// From Unknown up, members have no Display attribute. No member is 0, so
        /// default(ChoiceBindStatus) matches no named state.
        /// </summary>
        Unknown = 7,
        ActiveMatch = 8,
        AutomatchCode = 9,
        ManualMatch = 10,
        库存不足 = 11,
        待更新 = 12,
        缺货待更 = 13,
        // The names the Choice part uses.
        Use = 14
    }
}
