namespace JSON.GTA
{
    /// <summary>
    /// Shared single words the plug-ins put into their texts.
    /// </summary>
    public static class Keywords
    {
        public static string All { get; } = "全部";
    }
}
