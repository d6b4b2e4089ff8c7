/*
 * Holds fixed titles for the add, subtract, multiply, divide and replace allocation modes, and
 * declared-pieces and declared-price prompts whose {0} is filled through string.Format.
 */
namespace JSON.GTA.Logistics.TELVEZO.Properties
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

        internal static string DeclarePriceTitleFormat { get; } = "请填写申报价格({0})";
    }
}
