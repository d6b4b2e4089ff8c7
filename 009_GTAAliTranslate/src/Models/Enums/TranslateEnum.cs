/*
 * Tags each request kind in summary and usage records; values are implicit, 0 to 6 in declared
 * order, so reordering members changes them.
 */
namespace GTA.AliTranslate.Models.Enums
{

    public enum TranslateEnum
    {
        Translate,
        TranslateGeneral,
        GetImageTranslate,
        GetImageDiagnose,
        GetTitleDiagnose,
        GetTitleGenerate,
        TestTokenData
    }
}
