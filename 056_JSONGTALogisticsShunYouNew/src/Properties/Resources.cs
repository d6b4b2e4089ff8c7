/*
 * Holds fixed validation messages for empty fields, an over-long receiver name and address, and a
 * missing customer name or code.
 */
namespace JSON.GTA.Logistics.ShunYouNew.Properties
{
    /// <summary>
    /// The texts this plug-in's windows show.
    /// </summary>
    internal static class Resources
    {
        internal static string NotNull { get; } = "不能为空";

        internal static string ContactLength { get; } = "收件人姓名不能超过60个字符";

        internal static string RecipientAddressBeyond { get; } = "收件人地址不能超过499个字符";

        internal static string UserNameNotNull { get; } = "客户名称不能为空";

        internal static string UserCodeNotNull { get; } = "客户代码不能为空";
    }
}
