namespace JSON.GTA
{
    /// <summary>
    /// Shared captions of dialog buttons.
    /// </summary>
    public static class LangForButton
    {
        public static string Cancel { get; } = "取消";
    }
}
