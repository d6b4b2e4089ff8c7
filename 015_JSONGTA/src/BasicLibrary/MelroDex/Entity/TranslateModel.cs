/*
 * Describes one text translation request for MelroDexSDKApi.Translate and TranslateGeneral:
 * languages, source text, its format and a FieldType that Translate sends as the scene.
 */
namespace JSON.GTA.BasicLibrary.MelroDex.Entity
{
    using global::GTA.AliTranslate.Models.Enums;
    using JSON.GTA.API.Contract;

    public class TranslateModel
    {
        /// <summary>
        /// 当前租户ID
        /// </summary>
        public long Identifier { get; set; }

        public LanguagesEnum TargetLang { get; set; }

        public LanguagesEnum SourceLang { get; set; }

        public string SourceText { get; set; }

        public SourceTypeEnum SourceFormat { get; set; }

        public TaskTypeEnum FieldType { get; set; }
    }
}
