namespace JSON.GTA.LogisticsNew.Properties
{
    /// <summary>
    /// The texts the centre's windows read.
    /// </summary>
    public static class Resources
    {
        public static string MinimizeToolTip { get; } = "最小化";

        public static string CloseToolTip { get; } = "关闭";
    }
}
