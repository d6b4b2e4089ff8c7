namespace JSON.GTA.Entity
{
    /// <summary>
    /// Settings and reports shared by the data layers.
    /// </summary>
    public static class StaticConfiguration
    {
        /// <summary>
        /// An HTML picture's address: the src of an img tag.
        /// </summary>
        public const string HtmlImgSrc = @"<img[^>]*?\ssrc\s*=\s*[""']?([^""'\s>]+)";

        /// <summary>
        /// Reports a database error with the database it happened on; callers rethrow afterwards.
        /// </summary>
        public static void DatabaseShowMessage(string message, string connectionString)
        {
            LogProvider.GetLogger("Database").Log(LogLevel.Error, () => message + " (" + connectionString + ")");
        }
    }
}
