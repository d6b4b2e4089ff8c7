using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Logistics.TorveNor
{
    /// <summary>
    /// The explicit numbers keep each currency's value fixed even if the members are reordered. The
    /// Display name is the text shown for each one.
    /// </summary>
    public enum CurrencyCode
    {
        /// <summary>
        /// 人民币
        /// </summary>
        [Display(Name = "人民币")]
        CNY = 0,
        /// <summary>
        /// 港币
        /// </summary>
        [Display(Name = "港币")]
        HKD = 1,
        /// <summary>
        /// 美元
        /// </summary>
        [Display(Name = "美元")]
        USD = 2,
        /// <summary>
        /// 新台币
        /// </summary>
        [Display(Name = "新台币")]
        NTD = 3,
        /// <summary>
        /// 卢布
        /// </summary>
        [Display(Name = "卢布")]
        RUB = 4,
        /// <summary>
        /// 欧元
        /// </summary>
        [Display(Name = "欧元")]
        EUR = 5,
        /// <summary>
        /// 澳门元
        /// </summary>
        [Display(Name = "澳门元")]
        MOP = 6,
        /// <summary>
        /// 新元
        /// </summary>
        [Display(Name = "新元")]
        SGD = 7,
        /// <summary>
        /// 日元
        /// </summary>
        [Display(Name = "日元")]
        JPY = 8,
        /// <summary>
        /// 韩元
        /// </summary>
        [Display(Name = "韩元")]
        KRW = 9,
        /// <summary>
        /// 马币
        /// </summary>
        [Display(Name = "马币")]
        MYR = 10,
        /// <summary>
        /// 越南盾
        /// </summary>
        [Display(Name = "越南盾")]
        VND = 11,
        /// <summary>
        /// 泰铢
        /// </summary>
        [Display(Name = "泰铢")]
        THB = 12,
        /// <summary>
        /// 澳大利亚元
        /// </summary>
        [Display(Name = "澳大利亚元")]
        AUD = 13,
        /// <summary>
        /// 图格里克
        /// </summary>
        [Display(Name = "图格里克")]
        MNT = 14,
    }

    /// <summary>
    /// The member names are the Chinese unit words, and Display holds the unit code shown for each.
    /// The explicit numbers keep each value fixed if the members are reordered.
    /// </summary>
    public enum UnitCode
    {
        /// <summary>
        /// MTR
        /// </summary>
        [Display(Name = "MTR")]
        米 = 0,
        /// <summary>
        /// DZN
        /// </summary>
        [Display(Name = "DZN")]
        打 = 1,
        /// <summary>
        /// 公斤
        /// </summary>
        [Display(Name = " KG")]
        公斤 = 2,
        /// <summary>
        /// PCE
        /// </summary>
        [Display(Name = "PCE")]
        件 = 3,
        /// <summary>
        /// SET
        /// </summary>
        [Display(Name = "SET")]
        套 = 4,
        /// <summary>
        /// PR
        /// </summary>
        [Display(Name = "PR")]
        双 = 5,
        /// <summary>
        /// EA
        /// </summary>
        [Display(Name = "EA")]
        单个 = 6,
        /// <summary>
        /// BOX
        /// </summary>
        [Display(Name = "BOX")]
        箱 = 7,
    }
}
