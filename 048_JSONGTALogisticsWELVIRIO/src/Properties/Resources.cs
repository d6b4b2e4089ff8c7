/*
 * Holds the plug-in's fixed Chinese titles and prompts as read-only static properties, each set
 * once by its initializer.
 */
namespace JSON.GTA.Logistics.WELVIRIO.Properties
{
    /// <summary>
    /// The texts this plug-in's windows show.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The five titles from here to ReplaceTitle name the ways a value is spread over the
        /// goods: by adding, subtracting, multiplying, dividing or replacing.
        /// </summary>
        internal static string AddTitle { get; } = "按加法分配";

        internal static string SubtractTitle { get; } = "按减法分配";

        internal static string MultiplyTitle { get; } = "按乘法分配";

        internal static string DivideTitle { get; } = "按除法分配";

        internal static string ReplaceTitle { get; } = "按替换分配";

        /// <summary>
        /// The three ...Format texts each hold one {0} placeholder, so they must go through
        /// string.Format with one argument.
        /// </summary>
        internal static string DeclarePiecesTitleFormat { get; } = "请填写申报数量({0})";

        internal static string DeclarePriceTitleFormat { get; } = "请填写申报价格({0})";

        internal static string DeclareWeightTitleFormat { get; } = "请填写申报重量({0})";

        /// <summary>
        /// The All... titles from here on head prompts that set one field to the same value on
        /// every line.
        /// </summary>
        internal static string AllDeclareSkuTitle { get; } = "统一设置申报Sku";

        internal static string AllDeclareNameCnTitle { get; } = "统一设置中文品名";

        internal static string AllDeclareNameEnTitle { get; } = "统一设置英文品名";

        internal static string AllDeclareWeightTitle { get; } = "统一设置重量";

        internal static string AllDeclareGoodNumberTitle { get; } = "统一设置件数";

        internal static string AllDeclareCompanyTitle { get; } = "统一设置公司名称";

        internal static string AllDeclareLengthTitle { get; } = "统一设置长";

        internal static string AllDeclareWidthTitle { get; } = "统一设置宽";

        internal static string AllDeclareHeightTitle { get; } = "统一设置高";

        internal static string AllDeclareHsCodeTitle { get; } = "统一设置海关编码";

        internal static string AllReceiverTaxNoTitle { get; } = "统一设置收件人税号";

        internal static string AllSenderTaxNoTitle { get; } = "统一设置寄件税号";

        internal static string AllSenderIossTitle { get; } = "统一设置寄件IOSS";

        /// <summary>
        /// Takes one argument in {0}, the sender fields that are missing, and asks whether to set
        /// them now.
        /// </summary>
        internal static string WarehouseOrderSenderInvalidIsConfig { get; } = "发件人信息不完整：{0}，是否现在设置？";
    }
}
