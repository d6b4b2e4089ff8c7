namespace JSON.GTA.Logistics.Winit.Properties
{
    /// <summary>
    /// The texts this plug-in's windows show.
    /// </summary>
    internal static class Resources
    {
        internal static string SendPostCodeNotNull { get; } = "发件人邮编必须填写";
    }
}
