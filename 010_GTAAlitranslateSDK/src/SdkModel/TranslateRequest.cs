namespace GTA.AliTranslate.SdkModel
{
    /// <summary>
    /// Text translation input, shared by Translate and TranslateGeneral.
    /// </summary>
    public class TranslateRequest
    {
        public string FormatType { get; set; }

        public string Scene { get; set; }

        public string SourceLanguage { get; set; }

        public string TargetLanguage { get; set; }

        public string SourceText { get; set; }
    }

    /// <summary>
    /// Translated text; the server sets Code and Message when it refuses a language pair.
    /// </summary>
    public class TranslateResponse : ErrorBase
    {
        public int? Code { get; set; }

        public string Message { get; set; }

        public TranslateData Data { get; set; }
    }

    public class TranslateGeneralResponse : TranslateResponse
    {
    }

    public class TranslateData
    {
        public string Translated { get; set; }
    }
}
