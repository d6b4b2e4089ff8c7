namespace GTA.AliTranslate.SdkModel
{
    /// <summary>
    /// Image translation input: the image address and the language pair.
    /// </summary>
    public class GetImageTranslateRequest
    {
        public string Url { get; set; }

        public string SourceLanguage { get; set; }

        public string TargetLanguage { get; set; }

        public string Extra { get; set; }
    }

    public class GetImageTranslateResponse : ErrorBase
    {
        public GetImageTranslateData Data { get; set; }
    }

    public class GetImageTranslateData
    {
        /// <summary>
        /// Address of the translated image.
        /// </summary>
        public string Url { get; set; }
    }
}
