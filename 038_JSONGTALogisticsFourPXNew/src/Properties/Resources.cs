/*
 * Holds fixed Chinese display texts as static read-only properties, each initialised once and read
 * without any file or culture lookup. They cover the distribution titles, prompts for quantity,
 * weight and names, and titles for setting one value on all selected items.
 */
namespace JSON.GTA.Logistics.FourPXNew.Properties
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

        internal static string ChannelNotNull { get; } = "物流渠道不能为空";

        internal static string InputQuantity { get; } = "请输入数量";

        internal static string InputWeight { get; } = "请输入重量";

        internal static string InputDeclareNameCn { get; } = "请输入中文品名";

        internal static string InputDeclareNameEn { get; } = "请输入英文品名";

        internal static string InputDeclareNameCnNew { get; } = "统一设置中文品名";

        internal static string InputDeclareNameEnNew { get; } = "统一设置英文品名";

        /// <summary>
        /// Despite its name, this is a format text with one {0} placeholder and needs
        /// string.Format.
        /// </summary>
        internal static string InputDeclarePriceCNYNew { get; } = "请填写申报价格({0})";

        internal static string InputPackingNew { get; } = "统一设置备注";

        internal static string InputHsCodeNew { get; } = "统一设置海关编码";

        internal static string InputHouseNumberNew { get; } = "统一设置门牌号";
    }
}
