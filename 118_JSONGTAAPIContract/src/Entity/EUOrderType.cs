using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// Values start at 1, so a zero byte matches none of these members.
    /// </summary>
    public enum EUOrderType : byte
    { 

        /// <summary>
        /// 非欧盟
        /// </summary>
        [Display(Name = "非欧盟")]
        None = 1,

        /// <summary>
        /// 发货地代缴增值税
        /// </summary>
        [Display(Name = "跨境已税")]
        I_TAXED = 2,

        /// <summary>
        /// 在目的地代缴增值税
        /// </summary>
        [Display(Name = "海外仓已税")]
        U_TAXED = 3,

        /// <summary>
        /// 未代收增值税
        /// </summary>
        [Display(Name = "未税")]
        NO_TAXED = 4,

        // Names some carrier plug-ins switch on for the same four kinds.
        Ioss = I_TAXED,

        DeDutyBcrossBorderCommodity = U_TAXED,

        Others = NO_TAXED,

        // The SyveDor and QFH names: the order's own number (Iss), the shop's tax number (New, both DDP kinds).
        Iss = U_TAXED,

        New = NO_TAXED,

        DDP_Without_IOSS = U_TAXED,

        DDP_With_IOSS = NO_TAXED,

        // The OneWorld names: the order's own number, the shop's (two kinds), and an ordinary EU order's VAT number.
        第二种 = I_TAXED,

        第三种 = U_TAXED,

        第三种L = None,

        普通欧盟订单 = NO_TAXED,

        NoneEU = None,

        IOSS = I_TAXED,

        BOSS = U_TAXED,

        NOIOSS = NO_TAXED,

        OTHER = None,

        ENoding = I_TAXED,

        UnEu = U_TAXED,

        Tax = NO_TAXED,

        Normal = None
    }
}
