/*
 * Fixed display texts. NotNull is the suffix validators append to a field name or label.
 */
namespace JSON.GTA.Logistics.SFHLExpressIBS.Properties
{
    /// <summary>
    /// The texts this plug-in's windows show.
    /// </summary>
    internal static class Resources
    {
        internal static string Yes { get; } = "是";

        internal static string No { get; } = "否";

        internal static string NeedTitle { get; } = "需要";

        internal static string NoNeedTitle { get; } = "不需要";

        internal static string NotNull { get; } = "不能为空";
    }
}
