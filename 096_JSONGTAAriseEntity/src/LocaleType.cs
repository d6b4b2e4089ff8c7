using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// Members carry no explicit values, so each one's integer is its position, starting at zero
    /// for en_US. Inserting or reordering entries shifts every later value and changes what any
    /// stored number maps to.
    /// </summary>
    public enum LocaleType
    {
        /// <summary>
        /// 英语
        /// </summary>
        [Display(Name = "英语")]
        en_US,

        /// <summary>
        /// 俄语
        /// </summary>
        [Display(Name = "俄语")]
        ru_RU,

        /// <summary>
        /// 西班牙语
        /// </summary>
        [Display(Name = "西班牙语")]
        es_ES,

        /// <summary>
        /// 法语
        /// </summary>
        [Display(Name = "法语")]
        fr_FR,

        /// <summary>
        /// 德语
        /// </summary>
        [Display(Name = "德语")]
        de_DE,

        /// <summary>
        /// 日语
        /// </summary>
        [Display(Name = "日语")]
        ja_JP,

        /// <summary>
        /// 韩语
        /// </summary>
        [Display(Name = "韩语")]
        ko_KR,

        /// <summary>
        /// 荷兰语
        /// </summary>
        [Display(Name = "荷兰语")]
        nl_NL,

        /// <summary>
        /// 泰国语
        /// </summary>
        [Display(Name = "泰国语")]
        th_TH,

        /// <summary>
        /// 土耳其语
        /// </summary>
        [Display(Name = "土耳其语")]
        tr_TR,

        /// <summary>
        /// 波兰语
        /// </summary>
        [Display(Name = "波兰语")]
        pl_PL,
    }
}
