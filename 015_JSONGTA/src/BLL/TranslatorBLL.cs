using System.Collections;
using System.Linq;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BasicLibrary.MelroDex.Entity;
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Plain-text translation through the account's translation service.
    /// </summary>
    public class TranslatorBLL
    {
        private readonly OnlineShop _shop;
        private readonly long? _productId;

        public TranslatorBLL()
        {
        }

        /// <summary>
        /// Translations are made for this shop and product rather than the current shop.
        /// </summary>
        public TranslatorBLL(OnlineShop shop, long? productId = null)
        {
            _shop = shop;
            _productId = productId;
        }

        /// <summary>
        /// A professional translation uses the e-commerce title scene, otherwise the general one.
        /// </summary>
        public string Translate(string text, LanguagesEnum sourceLang, LanguagesEnum targetLang, bool? isProfessional)
        {
            return Translate(text, SourceTypeEnum.text, sourceLang, targetLang, isProfessional);
        }

        /// <summary>
        /// Translates several texts, each into its place (blank ones stay as they are).
        /// </summary>
        public string[] Translate(string[] texts, LanguagesEnum sourceLang, LanguagesEnum targetLang, bool? isProfessional)
        {
            return texts.Select(t => string.IsNullOrWhiteSpace(t) ? t : Translate(t, sourceLang, targetLang, isProfessional)).ToArray();
        }

        /// <summary>
        /// Translates a text of any language into Chinese (a carrier's error message, for the user).
        /// </summary>
        public string Translate(string text, bool? isProfessional)
        {
            return Translate(text, LanguagesEnum.auto, LanguagesEnum.zh, isProfessional);
        }

        /// <summary>
        /// Translates an HTML text, keeping its tags.
        /// </summary>
        public string TranslateForHtml(string html, LanguagesEnum sourceLang, LanguagesEnum targetLang, bool? isProfessional)
        {
            return Translate(html, SourceTypeEnum.html, sourceLang, targetLang, isProfessional);
        }

        /// <summary>
        /// Translates every non-empty [TranslateAble] string of the item in place, and goes on into
        /// [TranslateAble] members that are translatable items or lists of them.
        /// </summary>
        public void Translate(ITranslate item, LanguagesEnum sourceLang, LanguagesEnum targetLang, bool? isProfessional)
        {
            if (item == null)
                return;
            foreach (var property in item.GetType().GetProperties().Where(p => p.IsDefined(typeof(TranslateAbleAttribute), true)))
            {
                var value = property.GetValue(item);
                if (value is string text)
                {
                    if (!string.IsNullOrWhiteSpace(text) && property.CanWrite)
                        property.SetValue(item, Translate(text, sourceLang, targetLang, isProfessional));
                }
                else if (value is ITranslate child)
                    Translate(child, sourceLang, targetLang, isProfessional);
                else if (value is IEnumerable list)
                    foreach (var element in list.OfType<ITranslate>())
                        Translate(element, sourceLang, targetLang, isProfessional);
            }
        }

        /// <summary>
        /// Translates a text (an HTML one keeping its tags) into English off the UI thread; the callback gets
        /// whether it worked and the translation.
        /// </summary>
        public void AsyncTranslate(string text, bool isHtml, System.Action<bool, string> callback)
        {
            Utilities.ThreadProxy.Execute(() => (object)Translate(text, isHtml ? SourceTypeEnum.html : SourceTypeEnum.text, LanguagesEnum.auto, LanguagesEnum.en, null),
                result => callback(!result.HasError, result.HasError ? result.Error.Message : (string)result.Result));
        }

        /// <summary>
        /// Translates a plain text between the given languages off the UI thread; the callback gets whether it
        /// worked and the translation.
        /// </summary>
        public void AsyncTranslate(string text, LanguagesEnum from, LanguagesEnum to, System.Action<bool, string> callback, bool? isProfessional = null)
        {
            Utilities.ThreadProxy.Execute(() => (object)Translate(text, SourceTypeEnum.text, from, to, isProfessional),
                result => callback(!result.HasError, result.HasError ? result.Error.Message : (string)result.Result));
        }
        /// <summary>
        /// Translates the item's texts into English with the general translation.
        /// </summary>
        public void Translate(ITranslate item)
        {
            Translate(item, LanguagesEnum.auto, LanguagesEnum.en, null);
        }

        /// <summary>
        /// Translates the item's texts with the general translation.
        /// </summary>
        public void Translate(ITranslate item, LanguagesEnum from, LanguagesEnum to)
        {
            Translate(item, from, to, null);
        }

        private string Translate(string text, SourceTypeEnum format, LanguagesEnum sourceLang, LanguagesEnum targetLang, bool? isProfessional)
        {
            var model = new TranslateModel { SourceText = text, SourceLang = sourceLang, TargetLang = targetLang, SourceFormat = format, FieldType = format == SourceTypeEnum.html ? TaskTypeEnum.description : TaskTypeEnum.title };
            var api = MelroDexSDKApi.CreateInstance();
            var shop = _shop ?? AppContext.CurrentShop;
            return isProfessional == true
                ? api.Translate(model, shop, _productId)
                : api.TranslateGeneral(model, shop, _productId);
        }
    }
}
