using JSON.GTA.BasicLibrary;
using JSON.GTA.BasicLibrary.MelroDex.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Plain-text translation through the account's translation service.
    /// </summary>
    public class TranslatorBLL
    {
        /// <summary>
        /// A professional translation uses the e-commerce title scene, otherwise the general one.
        /// </summary>
        public string Translate(string text, LanguagesEnum sourceLang, LanguagesEnum targetLang, bool? isProfessional)
        {
            var model = new TranslateModel { SourceText = text, SourceLang = sourceLang, TargetLang = targetLang, SourceFormat = SourceTypeEnum.text, FieldType = TaskTypeEnum.title };
            var api = MelroDexSDKApi.CreateInstance();
            return isProfessional == true
                ? api.Translate(model, AppContext.CurrentShop, null)
                : api.TranslateGeneral(model, AppContext.CurrentShop, null);
        }
    }
}
