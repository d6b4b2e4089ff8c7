namespace GTA.AliTranslate.SdkModel
{
    /// <summary>
    /// AI title generation input; Extra is serialised JSON naming the sub-account and platform.
    /// </summary>
    public class GetTitleGenerateRequest
    {
        public string Attributes { get; set; }

        public string CategoryId { get; set; }

        public string Language { get; set; }

        public string Platform { get; set; }

        public string Title { get; set; }

        public string Extra { get; set; }
    }

    public class GetTitleGenerateResponse : ErrorBase
    {
        public GetTitleGenerateData Data { get; set; }
    }

    public class GetTitleGenerateData
    {
        /// <summary>
        /// A JSON array of generated titles.
        /// </summary>
        public string Titles { get; set; }
    }
}
