using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// The translation service the account chose (setting TranslationConfiguration).
    /// </summary>
    public enum TranslationConfiguration
    {
        [Display(Name = "SDK翻译")]
        SDK,
        [Display(Name = "有道翻译")]
        YouDaoTranslate,
        [Display(Name = "阿里翻译（收费）")]
        Alibaba
    }
}
