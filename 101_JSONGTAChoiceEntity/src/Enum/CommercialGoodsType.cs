/*
 * Numbers 32 binding states and goods or product kinds from 1 to 32. Only members 1 to 11 carry
 * Display names.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity.Enum
{
    /// <summary>
    /// No member is 0, so default(CommercialGoodsType) matches no named kind. The values run
    /// without gaps, so a member added at the end takes 33.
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
        All = 11,
        ONSELL = 12,
        NOTAUDIT = 13,
        NOTEXISTERP = 14,
        INITIATIVEMATCH = 15,
        AUTOMATCH = 16,
        NOTSELL = 17,
        PRODUCTNAME = 18,
        UNFINISHED = 19,
        COMPLETEPRODUCT = 20,
        NOLINKAGES = 21,
        /// <summary>
        /// The Chinese identifiers are the member names themselves, so ToString() and Enum.Parse
        /// use them exactly as written.
        /// </summary>
        待绑定商品 = 22,
        待组合商品 = 23,
        商品SKU列表 = 24,
        销售SKU列表 = 25,
        下架SKU列表 = 26,
        未绑定SKU列表 = 27,
        库存不足SKU列表 = 28,
        缺货变价SKU列表 = 29,
        缺货待更SKU列表 = 30,
        修改库存 = 31,
        手工捆绑关联商品 = 32
    }
}
