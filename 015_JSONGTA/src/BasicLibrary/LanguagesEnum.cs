/*
 * Lists languages as enum members: short codes with Chinese display names, then languages under
 * their own names, then two more codes. No member sets a number, so each value comes from its
 * position, starting at auto = 0.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.BasicLibrary
{
    /// <summary>
    ///    语言种类
    /// </summary>
    public enum LanguagesEnum
    {
        /// <summary>
        /// 自动检测
        /// </summary>
        [Display(Name = "自动检测")]
        auto,
        [Display(Name = "中文")]
        zh,
        [Display(Name = "英文")]
        en,
        [Display(Name = "俄文")]
        ru,
        [Display(Name = "西班牙语")]
        es,
        [Display(Name = "法语")]
        fr,
        [Display(Name = "葡萄牙语")]
        pt,
        [Display(Name = "德语")]
        de,
        [Display(Name = "意大利语")]
        it,
        [Display(Name = "荷兰语")]
        nl,
        [Display(Name = "日语")]
        ja,
        [Display(Name = "韩语")]
        ko,
        [Display(Name = "阿拉伯语")]
        ar,
        [Display(Name = "泰语")]
        th,
        [Display(Name = "印地语")]
        hi,
        [Display(Name = "希伯来语")]
        he,
        [Display(Name = "越南语")]
        vi,
        [Display(Name = "土耳其语")]
        tr,
        [Display(Name = "波兰语")]
        pl,
        [Display(Name = "印尼语")]
        id,
        [Display(Name = "中文繁体")]
        zh_TW,
        /// <summary>
        /// Languages by their own names, as the marketplace locale maps give them.
        /// </summary>
        English,
        /// <summary>
        /// The members under their own names carry no Display attribute, unlike the codes around
        /// them. English here is 21, a different value from en, which is 2.
        /// </summary>
        Deutsch,
        Español,
        Français,
        日本語,
        한국어,
        Nederlands,
        ภาษาไทย,
        Türkçe,
        polski,
        Русский,
        العربية,
        bahasa,
        Italiano,
        עברית,
        Português,
        Tiếng_Việt,
        未知,
        /// <summary>
        /// ms is 39 and tl is 40 because they follow 未知 (38). Adding a member anywhere above them
        /// would renumber both.
        /// </summary>
        [Display(Name = "马来文")]
        ms,
        [Display(Name = "菲律宾文")]
        tl,
    }
}
