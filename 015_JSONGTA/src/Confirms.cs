namespace JSON.GTA
{
    /// <summary>
    /// Shared questions the windows ask before they act.
    /// </summary>
    public static class Confirms
    {
        public static string SubmitCurrentItem { get; } = "确定提交当前订单吗？";

        public static string SubmitAllItems { get; } = "确定提交全部订单吗？";

        public static string ResetCurrentItem { get; } = "确定重置当前订单吗？";

        public static string ResetAllItems { get; } = "确定重置全部订单吗？";

        public static string RemoveCurrentItem { get; } = "确定移除当前订单吗？";

        public static string RemoveSubmitted { get; } = "是否移除已提交的订单？";

        /// <summary>
        /// {0} the number of orders selected.
        /// </summary>
        public static string RemoveSelectFormat { get; } = "确定移除选中的{0}个订单吗？";

        public static string RemoveInputted { get; } = "确定移除已输入的内容吗？";

        public static string CloseWindow { get; } = "确定关闭窗口吗？";

        /// <summary>
        /// {0} the statuses to download; asks whether local copies are overwritten.
        /// </summary>
        public static string DownloadAssignStatusProduct { get; } = "确定下载“{0}”状态的产品吗？选择“是”覆盖本地已有产品，“否”只下载本地没有的产品。";
    }
}
