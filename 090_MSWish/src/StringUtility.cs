namespace MS.Wish
{
    /// <summary>
    /// Image addresses may come without a scheme ("//host/a.jpg"); CompletionUri gives them one so
    /// they parse as absolute URIs. Anything else is returned unchanged.
    /// </summary>
    internal static class StringUtility
    {
        public static string CompletionUri(this string uri)
        {
            return uri != null && uri.StartsWith("//") ? "https:" + uri : uri;
        }
    }
}
