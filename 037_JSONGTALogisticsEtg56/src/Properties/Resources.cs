/*
 * Holds fixed Chinese display texts as static read-only properties, each initialised once, so
 * every read returns the same string. Nothing here reads files or the current culture. The five
 * *Title texts name distribution by add, subtract, multiply, divide and replace.
 */
namespace JSON.GTA.Logistics.Etg56.Properties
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

        internal static string DeclareCnNameSetAsTitle { get; } = "统一设置品名(中文)";

        internal static string DeclareEnNameSetAsTitle { get; } = "统一设置品名(英文)";

        /// <summary>
        /// The three *TitleFormat texts have one {0} placeholder and need string.Format with a
        /// single value.
        /// </summary>
        internal static string DeclarePiecesTitleFormat { get; } = "请填写申报数量({0})";

        internal static string DeclarePriceTitleFormat { get; } = "请填写申报价格({0})";

        internal static string DeclareWeightTitleFormat { get; } = "请填写申报重量({0})";

        internal static string NotNull { get; } = "不能为空";

        internal static string UserNameNotNull { get; } = "用户名不能为空";

        internal static string UserPwdNotNull { get; } = "密码不能为空";
    }
}
