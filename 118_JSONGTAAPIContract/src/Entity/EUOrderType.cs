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

        // The threshold names of HY-Express: the order's own IOSS number, the shop's tax number
        // (EU or Russia), or no tax number above the threshold.
        EUNoThreshold = I_TAXED,

        EUWithinThreshold = U_TAXED,

        RUWithinThreshold = NO_TAXED,

        ExceedThreshold = None,

        // The China Post names: 1 not declared, 3 withheld by the supplier, 4 declared by the supplier.
        NOT_DECLARE = None,

        SUPPLIER = U_TAXED,

        SUPPLIERDECLARATION = NO_TAXED,

        // The BeiE names: the order's IOSS number, the seller's, both, or unknown.
        Iossnumber = I_TAXED,

        Seller = U_TAXED,

        Seller_Buyer = NO_TAXED,

        Unknown = None,

        // The Etg56 names: the order's own IOSS number (IOSS above takes the shop's), the shop's within
        // the quota, or untaxed.
        ByolPlatformVAT = U_TAXED,

        PredQuota = NO_TAXED,

        NotTax = None,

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

        Normal = None,

        // The 4PX names: the order's own IOSS number, the shop's tax number (outside the EU, or held), or none.
        EUOrder = I_TAXED,

        Switch = None,

        AlreadyHoldTax = U_TAXED,

        NeedPayTax = NO_TAXED,

        // The Calrevia names: the shop's tax number (two kinds), or none.
        OneDayShipping = I_TAXED,

        SpecialLine = U_TAXED,

        obvioustax = None
    }
}
