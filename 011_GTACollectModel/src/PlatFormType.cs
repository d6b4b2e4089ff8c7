/*
 * Lists the platforms products are collected from or mapped to, each with a fixed number. Members
 * with a Display attribute give a readable name through GetDisplayName. Aliases share a number, so
 * a variable holding A1 and one holding Arise are equal and cannot be told apart.
 */
using System.ComponentModel.DataAnnotations;

namespace GTA.Collect.Model
{
    public enum PlatFormType
    {
        /// <summary>
        /// Zero, the value of an unset field.
        /// </summary>
        [Display(Name = "无")]
        Unknown = 0,

        [Display(Name = "速卖通")]
        Ali = 1,

        [Display(Name = "淘宝")]
        TaoBao = 2,

        [Display(Name = "1688")]
        CNAlibaba = 3,

        [Display(Name = "敦煌")]
        DHGate = 4,

        [Display(Name = "Ebay")]
        Ebay = 5,

        [Display(Name = "Shopee")]
        Shopee = 6,

        [Display(Name = "亚马逊")]
        Amazon = 7,

        [Display(Name = "Mecshopping")]
        Mecshopping = 8,

        [Display(Name = "Mesaudacosmetics")]
        Mesaudacosmetics = 9,

        [Display(Name = "Jumia")]
        Jumia = 10,

        [Display(Name = "天猫")]
        Tmall = 11,

        [Display(Name = "Alibaba")]
        Alibaba = 12,

        [Display(Name = "拼多多")]
        Yangkeduo = 13,

        [Display(Name = "WISH")]
        Wish = 14,

        [Display(Name = "天猫淘宝跨境")]
        TaobaoGlobal = 15,

        [Display(Name = "搜款网")]
        Vvic = 16,

        [Display(Name = "Lazada")]
        Lazada = 17,

        [Display(Name = "Allegro")]
        Allegro = 18,
        [Display(Name = "Joom")]
        Joom = 19,

        [Display(Name = "淘特")]
        TaoTe = 20,

        [Display(Name = "vova")]
        VoVa = 21,
        [Display(Name = "Miravia")]
        Mriavia = 22,
        [Display(Name = "Douyi")]
        DouYi = 23,
        [Display(Name = "temu")]
        temu = 24,
        [Display(Name = "全托管")]
        AliChoice = 25,
        // The sources the host's shop types map to (AppContext.ShopTypeToPlatFormType).
        ali1688APP = 26,
        WishMerchantWeb = 27,
        AliExpressWeb = 28,
        ebayWeb = 29,
        JoomWeb = 30,
        NORSALIO = 31,
        AmazonCN_Web = 32,
        /// <summary>
        /// Vova at 33 is a different member from VoVa at 21; parsing is case-sensitive, so "Vova"
        /// and "VoVa" give different values.
        /// </summary>
        Vova = 33,
        AliEnWeb = 34,
        LocalToYun = 35,
        LocalShop = 36,
        Group = 37,
        localWish = 38,
        JSON = 39,
        XiaPu = 40,
        MicroCosmetics = 41,
        /// <summary>
        /// Of the members from 26 upward, this is the only one with a Display name.
        /// </summary>
        [Display(Name = "独立站")]
        ShopCommon = 42,
        // Arise as a capture mapping target (A1 is its other name), and further capture sources.
        Arise = 43,
        /// <summary>
        /// Shares 43 with Arise, so parsing "A1" yields the same value as Arise.
        /// </summary>
        A1 = Arise,
        Kaola = 44,
        WMALL = 45,
        WorthBuy = 46,
        // The name the Shopee capture import maps under.
        ShopeeKRW = Shopee,
        // Further capture sources the Choice part names.
        ES = 47,
        /// <summary>
        /// The highest number is 48, so a new member that is not meant as an alias takes 49.
        /// </summary>
        XiaoGE = 48
    }
}
