using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity.Enum
{
    /// <summary>
    /// Values 8, 9, 10 and 11 are list filters or states beside the binding states, not binding
    /// steps.
    /// </summary>
    public enum CommercialGoodsType
    {
        [Display(Name = "未绑定")]
        NotBound = 1,
        [Display(Name = "待绑定")]
        ToBeBound = 2,
        [Display(Name = "不可绑定")]
        Unbinding = 3,
        [Display(Name = "已绑定")]
        Bound = 4,
        [Display(Name = "绑定中")]
        InBinding = 5,
        [Display(Name = "解绑审核中")]
        ReleaseAuditInProgress = 6,
        [Display(Name = "已驳回")]
        Rejected = 7,
        [Display(Name = "全部货品")]
        TotalGoods = 8,
        [Display(Name = "待完善")]
        ToBeAdvised = 9,
        [Display(Name = "正常")]
        Normal = 10,
        [Display(Name = "全部商品")]
        All = 11
    }
}
