using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Maps a product's locale to the app's language enum.
    /// </summary>
    public class LocaleTransitionMethod
    {
        /// <summary>
        /// The language of the locale; a locale without one leaves toLanguages as it is.
        /// </summary>
        public static LanguagesEnum Convert(LanguagesEnum toLanguages, Locale locale)
        {
            switch (locale)
            {
                case Locale.zh_CN:
                    toLanguages = LanguagesEnum.zh;
                    break;
                case Locale.en_US:
                case Locale.en_MY:
                    toLanguages = LanguagesEnum.en;
                    break;
            }
            return toLanguages;
        }
    }
}
