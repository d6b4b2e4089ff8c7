/*
 * Holds the fixed texts the plug-in's windows show as read-only static strings: titles for the
 * allocation modes, title formats for declared figures, titles for setting one value on every
 * line, and an empty-value message.
 */
namespace JSON.GTA.Logistics.Calrevia.Properties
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

        /// <summary>
        /// Each of the three title formats takes one argument in place of {0}, filled through
        /// string.Format.
        /// </summary>
        internal static string DeclarePiecesTitleFormat { get; } = "请填写申报数量({0})";

        internal static string DeclarePriceTitleFormat { get; } = "请填写申报价格({0})";

        internal static string DeclareWeightTitleFormat { get; } = "请填写申报重量({0})";

        internal static string DeclareEnNameSetAsTitle { get; } = "统一设置英文品名";

        internal static string DeclareCnNameSetAsTitle { get; } = "统一设置中文品名";

        internal static string ProductNameSetAsTitle { get; } = "统一设置产品名称";

        internal static string ProductRemarkSetAsTitle { get; } = "统一设置产品备注";

        internal static string NotNull { get; } = "不能为空";
    }
}
