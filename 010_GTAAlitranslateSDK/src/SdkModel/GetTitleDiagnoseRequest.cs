namespace GTA.AliTranslate.SdkModel
{
    /// <summary>
    /// Title diagnosis input.
    /// </summary>
    public class GetTitleDiagnoseRequest
    {
        public string Language { get; set; }

        public string Title { get; set; }

        public string CategoryId { get; set; }

        public string Platform { get; set; }

        public string Extra { get; set; }
    }

    public class GetTitleDiagnoseResponse : ErrorBase
    {
        public GetTitleDiagnoseData Data { get; set; }
    }

    /// <summary>
    /// The diagnosis as the server sends it: scores and flags as text, word lists as JSON text.
    /// </summary>
    public class GetTitleDiagnoseData
    {
        public string TotalScore { get; set; }

        public string AllUppercaseWords { get; set; }

        public string ContainCoreClasses { get; set; }

        public string DisableWords { get; set; }

        public string DuplicateWords { get; set; }

        public string LanguageQualityScore { get; set; }

        public string NoFirstUppercaseList { get; set; }

        public string OverLengthLimit { get; set; }

        public string WordSpelledCorrectError { get; set; }
    }
}
