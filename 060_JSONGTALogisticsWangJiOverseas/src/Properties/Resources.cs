/*
 * Holds fixed titles for the five allocation modes, declared pieces and weight prompts with a {0}
 * slot, an empty-field message, and texts for removing a customs entry.
 */
namespace JSON.GTA.Logistics.WangJiOverseas.Properties
{
    /// <summary>
    /// The texts this plug-in's windows show.
    /// </summary>
    internal static class Resources
    {
        internal static string AddTitle { get; } = "按加法分配";

        internal static string SubtractTitle { get; } = "按减法分配";

        internal static string MultiplyTitle { get; } = "按乘法分配";

        internal static string DivideTitle { get; } = "按除法分配";

        internal static string ReplaceTitle { get; } = "按替换分配";

        internal static string DeclarePiecesTitleFormat { get; } = "请填写申报数量({0})";

        internal static string DeclareWeightTitleFormat { get; } = "请填写申报重量({0})";

        internal static string NotNull { get; } = "不能为空";

        internal static string ConfirmTheRemovalTheCurrentCustomsProducts { get; } = "确认删除当前报关品吗？";

        /// <summary>
        /// Shown when a product would be left with no customs entry.
        /// </summary>
        internal static string ProductContainsAtLeastOneCustoms { get; } = "产品至少包含一条报关信息";
    }
}
