/*
 * Maps locale identifiers to BasicLibrary.LanguagesEnum values, taking either a LocaleType or a
 * locale string. The LocaleType overload takes a fallback language and returns it unchanged for
 * locales it has no case for. The string overload returns LanguagesEnum.未知 for any code it does
 * not list. The string overload lists seventeen codes, while the LocaleType overload has eleven
 * cases.
 */
namespace JSON.GTA.Arise.Entity
{

    public class LocaleTransitionMethod
    {

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="toLanguages"> 目标语言 </param>
        /// <param name="Locales"> 当前语言 </param>
        /// <returns></returns>
        public static BasicLibrary.LanguagesEnum Convert(BasicLibrary.LanguagesEnum toLanguages, LocaleType Locales)
        {

            // The toLanguages argument is the default. With a LocaleType that has no case here,
            // the caller's value comes back, so passing English with an unlisted locale returns
            // English.
            switch (Locales)
            {
                case LocaleType.en_US:
                    toLanguages = BasicLibrary.LanguagesEnum.English;
                    break;
                case LocaleType.de_DE:
                    toLanguages = BasicLibrary.LanguagesEnum.Deutsch;
                    break;
                case LocaleType.es_ES:
                    toLanguages = BasicLibrary.LanguagesEnum.Español;
                    break;
                case LocaleType.fr_FR:
                    toLanguages = BasicLibrary.LanguagesEnum.Français;
                    break;

                case LocaleType.ja_JP:
                    toLanguages = BasicLibrary.LanguagesEnum.日本語;
                    break;
                case LocaleType.ko_KR:
                    toLanguages = BasicLibrary.LanguagesEnum.한국어;
                    break;
                case LocaleType.nl_NL:
                    toLanguages = BasicLibrary.LanguagesEnum.Nederlands;
                    break;
                case LocaleType.th_TH:
                    toLanguages = BasicLibrary.LanguagesEnum.ภาษาไทย;
                    break;
                case LocaleType.tr_TR:
                    toLanguages = BasicLibrary.LanguagesEnum.Türkçe;
                    break;
                case LocaleType.pl_PL:
                    toLanguages = BasicLibrary.LanguagesEnum.polski;
                    break;
                case LocaleType.ru_RU:
                    toLanguages = BasicLibrary.LanguagesEnum.Русский;
                    break;

            }

            // Either the mapped language or the unchanged argument.
            return toLanguages;

        }
        /// <summary>
        /// Matching is exact and case-sensitive on underscore-separated codes, so "en-US" or
        /// "en_us" fall through to the default.
        /// </summary>
        public static BasicLibrary.LanguagesEnum Convert(string language)
        {

            switch (language)
            {
                // Only the exact codes written in these cases map; a different code for the same
                // language falls to the default.
                case "ar_MA":
                    return BasicLibrary.LanguagesEnum.العربية;
                case "de_DE":
                    return BasicLibrary.LanguagesEnum.Deutsch;
                case "es_ES":
                    return BasicLibrary.LanguagesEnum.Español;
                case "fr_FR":
                    return BasicLibrary.LanguagesEnum.Français;
                case "in_ID":
                    return BasicLibrary.LanguagesEnum.bahasa;
                case "it_IT":
                    return BasicLibrary.LanguagesEnum.Italiano;
                case "iw_IL":
                    return BasicLibrary.LanguagesEnum.עברית;
                case "ja_JP":
                    return BasicLibrary.LanguagesEnum.日本語;
                case "ko_KR":
                    return BasicLibrary.LanguagesEnum.한국어;
                case "nl_NL":
                    return BasicLibrary.LanguagesEnum.Nederlands;
                case "pt_BR":
                    return BasicLibrary.LanguagesEnum.Português;
                case "ru_RU":
                    return BasicLibrary.LanguagesEnum.Русский;
                case "th_TH":
                    return BasicLibrary.LanguagesEnum.ภาษาไทย;
                case "tr_TR":
                    return BasicLibrary.LanguagesEnum.Türkçe;
                case "vi_VN":
                    return BasicLibrary.LanguagesEnum.Tiếng_Việt;
                case "pl_PL":
                    return BasicLibrary.LanguagesEnum.polski;
                case "en_US":
                    return BasicLibrary.LanguagesEnum.English;
                 // Unknown, empty and null input all land here, because a null string matches none
                 // of the cases.
                 default:
                    return BasicLibrary.LanguagesEnum.未知;
            }

        }

    }
}
