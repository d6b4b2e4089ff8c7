namespace JSON.GTA
{
    /// <summary>
    /// Shared single words the plug-ins put into their texts.
    /// </summary>
    public static class Keywords
    {
        public static string All { get; } = "全部";

        public static string Download { get; } = "下载";

        public static string Tautology { get; } = "重试";

        public static string CancelButton { get; } = "取消";
    }
}
